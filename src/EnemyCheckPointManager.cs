/*
 * Probes for solid colliders below, ahead of and above the object, using short 2D raycasts from
 * three child points, and publishes each result as a read-only flag. Start chains the probes that
 * are enabled in the inspector into one delegate. FixedUpdate calls that delegate only while the
 * game status is Playing, so each flag is refreshed once per physics step and otherwise keeps its
 * last value.
 */
using UnityEngine;

public class EnemyCheckPointManager : MonoBehaviourSample
{
	/// <summary>
	/// True when the latest forward probe hit at least one non-trigger collider on
	/// layerRaycastCollision within limitCheckForward. The other two flags follow the same rule for
	/// their own probes, and a flag whose probe is disabled stays false.
	/// </summary>
	public bool isCheckDirectionForward { get; private set; }
    public bool isCheckDirectionBelow { get; private set; }
    public bool isCheckDirectionUpper { get; private set; }
    [Header("Property Check")]
    [SerializeField] private float limitCheckForward = 0.6f;
    [SerializeField] private float limitCheckUpper = 0.05f;
    [SerializeField] private float limitCheckBelow = 0.05f;
    [Header("Gioi han check point")]
    [SerializeField] private bool isCheckForward;
    [SerializeField] private bool isCheckBelow;
    [SerializeField] private bool isCheckUpper;
    [Header("Layer Raycast Collision")]
    [SerializeField] private LayerMask layerRaycastCollision;
    [SerializeField] private Transform tfCheckpointUpper;
    [SerializeField] private Transform tfCheckpointBelow;
    [SerializeField] private Transform tfCheckpointForward;
    delegate void DelegateFixedUpdate();
    private DelegateFixedUpdate delegateFixedUpdate;
    protected override void Awake()
    {
        base.Awake();
    }
    protected override void Start()
    {
        base.Start();
        // Cleared before chaining so only the enabled probes are combined. With none enabled it
        // stays null and FixedUpdate makes no call.
        delegateFixedUpdate = null;
        if (isCheckBelow)
        {
            delegateFixedUpdate += CheckDirectionBelow;
        }
        if (isCheckForward)
        {
            delegateFixedUpdate += CheckDirectionForward;
        }
        if (isCheckUpper)
        {
            delegateFixedUpdate += CheckDirectionUpper;
        }
    }
    protected override void FixedUpdate()
    {
        if (GameManager.gameStatus == GameManager.GameStatus.Playing)
        {
            if (delegateFixedUpdate != null)
            {
                delegateFixedUpdate();
            }
        }
    }
    private void CheckDirectionBelow()
    {
        // Reset first, so a step that hits nothing solid reports false.
        isCheckDirectionBelow = false;
        // RaycastAll returns every hit, triggers included, so the loop can look past triggers for
        // a solid collider that a nearest-hit Raycast could miss.
        RaycastHit2D[] raycastHit2D = Physics2D.RaycastAll(tfCheckpointBelow.position, Vector2.down, limitCheckBelow, layerRaycastCollision);
        foreach (RaycastHit2D item in raycastHit2D)
        {
            if (!isCheckDirectionBelow)
            {
                if (!item.collider.isTrigger)
                {
                    isCheckDirectionBelow = true;
                }
            }
        }
    }
    private void CheckDirectionForward()
    {
        isCheckDirectionForward = false;
        // Cast along transform.up, so this probe turns with the object: at a z rotation of -90
        // degrees it points along world +x.
        RaycastHit2D[] raycastHit2D = Physics2D.RaycastAll(tfCheckpointForward.position, transform.up, limitCheckForward, layerRaycastCollision);
        foreach (RaycastHit2D item in raycastHit2D)
        {
            if (!isCheckDirectionForward)
            {
                if (!item.collider.isTrigger)
                {
                    isCheckDirectionForward = true;
                }
            }
        }
    }
    private void CheckDirectionUpper()
    {
        isCheckDirectionUpper = false;
        RaycastHit2D[] raycastHit2D = Physics2D.RaycastAll(tfCheckpointUpper.position, Vector2.up, limitCheckUpper, layerRaycastCollision);
        foreach (RaycastHit2D item in raycastHit2D)
        {
            if (!isCheckDirectionUpper)
            {
                if (!item.collider.isTrigger)
                {
                    isCheckDirectionUpper = true;
                }
            }
        }
    }
    /// <summary>
    /// Editor lines for the enabled probes: yellow below, blue forward, red upper, each as long as
    /// its limit.
    /// </summary>
    protected override void OnDrawGizmos()
    {
        if (isCheckBelow)
        {
            Gizmos.color = Color.yellow;
            Gizmos.DrawLine(tfCheckpointBelow.position, tfCheckpointBelow.position - transform.up * limitCheckBelow);
        }
        if (isCheckForward)
        {
            Gizmos.color = Color.blue;
            Gizmos.DrawLine(tfCheckpointForward.position, tfCheckpointForward.position + transform.up * limitCheckForward);
        }
        if (isCheckUpper)
        {
            Gizmos.color = Color.red;
            Gizmos.DrawLine(tfCheckpointUpper.position, tfCheckpointUpper.position + transform.up * limitCheckUpper);
        }
    }
}
