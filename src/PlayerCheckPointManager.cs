/*
 * Probes around the player's box collider with short raycasts on each PlayerCheck call. It sets
 * flags for a wall ahead, a ceiling and the ground, and turns hits on ICollisionObject components
 * into Enter, Stay and Exit callbacks for each direction. The collider size, offset and scale are
 * cached in Start, so UpdatePropertyBoxCollider and UpdateSizePlayer must be called again if they
 * change. Each direction keeps a New list filled on this call and an Old list from the previous
 * call, and comparing the two decides every callback. Physical contacts are reported separately
 * through OnCollisionEnter2D and OnCollisionExit2D.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Player check point manager.
/// </summary>
[RequireComponent(typeof(BoxCollider2D))]
public class PlayerCheckPointManager : MonoBehaviourSample
{

    /// <summary>
    /// Gets a value indicating whether this <see cref="PlayerCheckPointManager"/> is check direction forward.
    /// </summary>
    /// <value><c>true</c> if is check direction forward; otherwise, <c>false</c>.</value>
    public bool isCheckDirectionForward { get; private set; }
    /// <summary>
    /// Gets a value indicating whether this <see cref="PlayerCheckPointManager"/> is check direction below.
    /// </summary>
    /// <value><c>true</c> if is check direction below; otherwise, <c>false</c>.</value>
    public bool isCheckDirectionBelow { get; private set; }
    /// <summary>
    /// Gets a value indicating whether this <see cref="PlayerCheckPointManager"/> is check direction upper.
    /// </summary>
    /// <value><c>true</c> if is check direction upper; otherwise, <c>false</c>.</value>
    public bool isCheckDirectionUpper { get; private set; }

    /// <summary>
    /// Length in world units of every probe ray, measured outward from the collider edge.
    /// </summary>
    [Range(0f, 0.5f)]
    [SerializeField]
    private float limitCheck = 0.05f;

    /// <summary>
    /// Each New list collects this call's hits. Each Old list holds the previous call's contacts
    /// and, after the comparison, becomes a copy of New.
    /// </summary>
    List<GameObject> listCheckObjectUpperNew = new List<GameObject>();
    List<GameObject> listCheckObjectUpperOld = new List<GameObject>();
    List<GameObject> listCheckObjectForwardNew = new List<GameObject>();
    List<GameObject> listCheckObjectForwardOld = new List<GameObject>();
    List<GameObject> listCheckObjectBelowNew = new List<GameObject>();
    List<GameObject> listCheckObjectBelowOld = new List<GameObject>();

    /// <summary>
    /// The cached collider size and offset in local units, and the scale they are multiplied by;
    /// every ray origin is built from these.
    /// </summary>
    Vector2 sizeBox;
    Vector2 centerBox;
    Vector2 sizePlayer;

    float delta_X;
    float delta_Y;
    /// <summary>
    /// Mathf.Sign returns 1 for zero, but the forward rays are skipped when the input is zero, so
    /// this case never matters.
    /// </summary>
    float dir;
    float localRayX, localRayY;

    Vector2 localPlayer;

    BoxCollider2D boxCollider = null;

    // awake is called before start.
    protected override void Awake()
    {
        base.Awake();
        boxCollider = GetComponent<BoxCollider2D>();
    }
    // start is called before the first update.
    protected override void Start()
    {
        base.Start();
        // Both values are read once here; Awake must already have set boxCollider.
        UpdatePropertyBoxCollider();
        UpdateSizePlayer();
    }

    /// <summary>
    /// Update the property box collider.
    /// </summary>
    public void UpdatePropertyBoxCollider()
    {
        sizeBox = boxCollider.size;
        centerBox = boxCollider.offset;
    }

    /// <summary>
    /// Update the size player.
    /// </summary>
    public void UpdateSizePlayer()
    {
        // Stored in sizePlayer, which multiplies every collider size and offset when the ray
        // origins are placed.
        sizePlayer = transform.localScale;
    }

    /// <summary>
    /// Player check.
    /// </summary>
    /// <param name="move">Move.</param>
    public void PlayerCheck(Vector2 move)
    {
        // move.x is the player's input value and move.y its rigidbody vertical velocity, as
        // PlayerAction passes them.
        delta_X = move.x;
        delta_Y = move.y;
        dir = Mathf.Sign(delta_X);
        localPlayer = transform.position;
        // The flags and New lists are cleared on every call, so a flag is true only if a ray hit
        // something on this call.
        isCheckDirectionForward = false;
        isCheckDirectionUpper = false;
        isCheckDirectionBelow = false;
        listCheckObjectBelowNew.Clear();
        listCheckObjectForwardNew.Clear();
        listCheckObjectUpperNew.Clear();
        // check forward
        if (delta_X != 0)
        {
            // Three forward rays on the facing side start 0.2 above the bottom edge and climb in
            // steps of half the height minus 0.2. With height 2, scale 1 and no offset, they sit
            // at -0.8, 0 and 0.8 from the position.
            for (int i = 0; i < 3; i++)
            {
                // x sits on the facing edge; for example, width 1, scale 1, no offset and dir -1
                // give the position's x minus 0.5.
                localRayX = localPlayer.x + centerBox.x * sizePlayer.x + sizeBox.x * sizePlayer.x / 2f * dir;
                localRayY = localPlayer.y + centerBox.y * sizePlayer.y - sizeBox.y * sizePlayer.y / 2f + 0.2f +
                    (sizeBox.y * sizePlayer.y / 2f - 0.2f) * i;
                // Debug.DrawLine only draws the probe in the Scene view and has no effect on the
                // results.
                Debug.DrawLine(new Vector2(localRayX, localRayY), new Vector2(localRayX, localRayY) +
                   Vector2.right * limitCheck * dir);
                // RaycastAll returns every hit along the ray, not just the first, excluding the
                // layers in iLayerMaskNoCollisionPlayer.
                RaycastHit2D[] hit_Direction_Forward = Physics2D.RaycastAll(new Vector2(localRayX, localRayY), Vector2.right * dir, limitCheck,
                    ~Singleton<LayerManager>.instance.iLayerMaskNoCollisionPlayer);
                foreach (RaycastHit2D hit in hit_Direction_Forward)
                {
                    int iLayer = hit.transform.gameObject.layer;
                    if (!isCheckDirectionForward)
                    {
                        // Only a solid collider on the floor layer counts as a wall; other solid
                        // layers can still produce callbacks but do not block movement.
                        if (!hit.collider.isTrigger && iLayer == Singleton<LayerManager>.instance.iLayerFloor)
                        {
                            isCheckDirectionForward = true;
                        }
                    }
                    // An object becomes a candidate when its layer collides with the player layer
                    // and it has an ICollisionObject; Contains keeps it once even when several
                    // rays hit it.
                    if (!Physics2D.GetIgnoreLayerCollision(Singleton<LayerManager>.instance.iLayerPlayer, iLayer))
                    {
                        if (hit.transform.GetComponent<ICollisionObject>() != null)
                        {
                            if (!listCheckObjectForwardNew.Contains(hit.transform.gameObject))
                                listCheckObjectForwardNew.Add(hit.transform.gameObject);
                        }
                    }
                }
            }
        }
        // An object found in both lists is removed from Old and gets only Stay; a new one gets
        // Enter and then Stay. Whatever stays in Old afterwards is a lost contact.
        foreach (GameObject objForwardNew in listCheckObjectForwardNew)
        {
            if (listCheckObjectForwardOld.Contains(objForwardNew))
            {
                listCheckObjectForwardOld.Remove(objForwardNew);
            }
            else
            {
                // Every forward callback gets the player object and the forward damage from
                // PlayerManager's PlayerProperty.
                objForwardNew.GetComponent<ICollisionObject>().OnCollisionForwardEnter(this.gameObject,
                   Singleton<PlayerManager>.instance.playerProperty.damageCollisionForward);
            }
            objForwardNew.GetComponent<ICollisionObject>().OnCollisionForwardStay(this.gameObject,
                   Singleton<PlayerManager>.instance.playerProperty.damageCollisionForward);
        }
        foreach (GameObject objForwardOld in listCheckObjectForwardOld)
        {
            // Lost contacts get one last Stay just before Exit; one destroyed since gets neither.
            if (objForwardOld == null) continue;
            objForwardOld.GetComponent<ICollisionObject>().OnCollisionForwardStay(this.gameObject,
                   Singleton<PlayerManager>.instance.playerProperty.damageCollisionForward);
            objForwardOld.GetComponent<ICollisionObject>().OnCollisionForwardExit(this.gameObject,
                   Singleton<PlayerManager>.instance.playerProperty.damageCollisionForward);
        }
        // Old is rebuilt as a copy of New for the next call. With zero input New stays empty, so
        // every forward contact gets Exit when the player stops.
        listCheckObjectForwardOld.Clear();
        foreach (GameObject objForwardNew in listCheckObjectForwardNew)
        {
            listCheckObjectForwardOld.Add(objForwardNew);
        }
        // check upper.
        for (int i = -1; i <= 1; i++)
        {
            // The upward rays start at the left edge, centre and right edge of the top face, for i
            // = -1, 0 and 1.
            localRayX = localPlayer.x + centerBox.x * sizePlayer.x + sizeBox.x * sizePlayer.x / 2f * i;
            localRayY = localPlayer.y + centerBox.y * sizePlayer.y + sizeBox.y * sizePlayer.y / 2f;
            Debug.DrawLine(new Vector2(localRayX, localRayY), new Vector2(localRayX, localRayY) +
                Vector2.up * limitCheck);
            RaycastHit2D[] hit_Direction_Upper = Physics2D.RaycastAll(new Vector2(localRayX, localRayY), Vector2.up, limitCheck,
                    ~Singleton<LayerManager>.instance.iLayerMaskNoCollisionPlayer);
            foreach (RaycastHit2D hit in hit_Direction_Upper)
            {
                // Hits on the player layer are ignored, both for the flag and for the callbacks.
                if (hit.transform.gameObject.layer != Singleton<LayerManager>.instance.iLayerPlayer)
                {
                    if (!isCheckDirectionUpper)
                    {
                        // Any solid collider sets the ceiling flag, whatever its layer, unlike the
                        // forward check, which needs the floor layer.
                        if (!hit.collider.isTrigger)
                        {
                            isCheckDirectionUpper = true;
                        }
                    }
                    // Upper callbacks are gathered only while moving up. At rest or while falling
                    // New stays empty, so upper contacts get Exit.
                    if (delta_Y > 0f)
                    {
                        if (!Physics2D.GetIgnoreLayerCollision(Singleton<LayerManager>.instance.iLayerPlayer, hit.transform.gameObject.layer))
                        {
                            if (hit.transform.GetComponent<ICollisionObject>() != null)
                            {
                                if (!listCheckObjectUpperNew.Contains(hit.transform.gameObject))
                                    listCheckObjectUpperNew.Add(hit.transform.gameObject);
                            }
                        }
                    }
                }
            }
        }
        // This is the same New/Old comparison as forward, using the upper damage value.
        foreach (GameObject objUpperNew in listCheckObjectUpperNew)
        {
            if (listCheckObjectUpperOld.Contains(objUpperNew))
            {
                listCheckObjectUpperOld.Remove(objUpperNew);
            }
            else
            {
                objUpperNew.GetComponent<ICollisionObject>().OnCollisionUpperEnter(this.gameObject,
                   Singleton<PlayerManager>.instance.playerProperty.damageCollisionUpper);
            }
            objUpperNew.GetComponent<ICollisionObject>().OnCollisionUpperStay(this.gameObject,
                   Singleton<PlayerManager>.instance.playerProperty.damageCollisionUpper);
        }
        // Lost upper contacts get a final Stay and then Exit; destroyed ones are skipped.
        foreach (GameObject objUpperOld in listCheckObjectUpperOld)
        {
            if (objUpperOld == null) continue;
            objUpperOld.GetComponent<ICollisionObject>().OnCollisionUpperStay(this.gameObject,
                   Singleton<PlayerManager>.instance.playerProperty.damageCollisionUpper);
            objUpperOld.GetComponent<ICollisionObject>().OnCollisionUpperExit(this.gameObject,
                   Singleton<PlayerManager>.instance.playerProperty.damageCollisionUpper);
        }
        listCheckObjectUpperOld.Clear();
        foreach (GameObject objUpperNew in listCheckObjectUpperNew)
        {
            listCheckObjectUpperOld.Add(objUpperNew);
        }
        // check below.
        for (int i = -1; i <= 1; i++)
        {
            localRayX = localPlayer.x + centerBox.x * sizePlayer.x + sizeBox.x * sizePlayer.x / 2f * i;
            // The downward rays start at the bottom face, at its left edge, centre and right edge.
            localRayY = localPlayer.y + centerBox.y * sizePlayer.y - sizeBox.y * sizePlayer.y / 2f;
            Debug.DrawLine(new Vector2(localRayX, localRayY), new Vector2(localRayX, localRayY) +
                Vector2.down * limitCheck);
            RaycastHit2D[] hit_Direction_Below = Physics2D.RaycastAll(new Vector2(localRayX, localRayY), Vector2.down, limitCheck,
                    ~Singleton<LayerManager>.instance.iLayerMaskNoCollisionPlayer);
            foreach (RaycastHit2D hit in hit_Direction_Below)
            {
                if (hit.transform.gameObject.layer != Singleton<LayerManager>.instance.iLayerPlayer)
                {
                    if (!isCheckDirectionBelow)
                    {
                        if (!hit.collider.isTrigger)
                        {
                            // This is the grounded flag that PlayerAction reads for jumping,
                            // landing and running.
                            isCheckDirectionBelow = true;
                        }
                    }
                    // Because zero counts here, below contacts persist while the player stands
                    // still and get Exit once it moves up.
                    if (delta_Y <= 0f)
                    {
                        if (!Physics2D.GetIgnoreLayerCollision(Singleton<LayerManager>.instance.iLayerPlayer, hit.transform.gameObject.layer))
                        {
                            if (hit.transform.GetComponent<ICollisionObject>() != null)
                            {
                                if (!listCheckObjectBelowNew.Contains(hit.transform.gameObject))
                                    listCheckObjectBelowNew.Add(hit.transform.gameObject);
                            }
                        }
                    }
                }
            }
        }
        // This is the same comparison again, using the below damage value.
        foreach (GameObject objBelowNew in listCheckObjectBelowNew)
        {
            if (listCheckObjectBelowOld.Contains(objBelowNew))
            {
                listCheckObjectBelowOld.Remove(objBelowNew);
            }
            else
            {
                objBelowNew.GetComponent<ICollisionObject>().OnCollisionBelowEnter(this.gameObject,
                   Singleton<PlayerManager>.instance.playerProperty.damageCollisionBelow);
            }
            objBelowNew.GetComponent<ICollisionObject>().OnCollisionBelowStay(this.gameObject,
                   Singleton<PlayerManager>.instance.playerProperty.damageCollisionBelow);
        }
        foreach (GameObject objBelowOld in listCheckObjectBelowOld)
        {
            if (objBelowOld == null) continue;
            objBelowOld.GetComponent<ICollisionObject>().OnCollisionBelowStay(this.gameObject,
                   Singleton<PlayerManager>.instance.playerProperty.damageCollisionBelow);
            objBelowOld.GetComponent<ICollisionObject>().OnCollisionBelowExit(this.gameObject,
                   Singleton<PlayerManager>.instance.playerProperty.damageCollisionBelow);
        }
        listCheckObjectBelowOld.Clear();
        foreach (GameObject objBelowNew in listCheckObjectBelowNew)
        {
            listCheckObjectBelowOld.Add(objBelowNew);
        }
    }

    /// <summary>
    /// OnCollisionEnter is called when this collider/rigidbody has begun
    /// touching another rigidbody/collider.
    /// </summary>
    /// <param name="collision">The Collision data associated with this collision.</param>
    protected override void OnCollisionEnter2D(Collision2D collision)
    {
        // Unlike the ray probes, Unity's physics contacts give only Enter and Exit here, with no
        // Stay, and both use the general collision damage.
        if (collision.gameObject.GetComponent<ICollisionObject>() != null)
        {
            collision.gameObject.GetComponent<ICollisionObject>().OnCollisionColliderEnter(this.gameObject,
                   Singleton<PlayerManager>.instance.playerProperty.damageCollision);
        }
    }

    /// <summary>
    /// OnCollisionExit is called when this collider/rigidbody has
    /// stopped touching another rigidbody/collider.
    /// </summary>
    /// <param name="collision">The Collision data associated with this collision.</param>
    protected override void OnCollisionExit2D(Collision2D collision)
    {
        if (collision.gameObject.GetComponent<ICollisionObject>() != null)
        {
            collision.gameObject.GetComponent<ICollisionObject>().OnCollisionColliderExit(this.gameObject,
                   Singleton<PlayerManager>.instance.playerProperty.damageCollision);
        }
    }
}
