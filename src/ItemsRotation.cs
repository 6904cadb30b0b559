/*
 * Spawns numberItems copies of objItems evenly around a circle of the given radius as children,
 * then spins this object during play so the children orbit with it.
 */
using UnityEngine;

public class ItemsRotation : MonoBehaviourSample
{
    [SerializeField] 
    private int numberItems;
    [SerializeField] 
    private float radius;
    [SerializeField] 
    private float speedRotate;
    [SerializeField] 
    private bool isRotateClockWise;
    [SerializeField] 
    private GameObject objItems;

    protected override void Awake()
    {
        // The spacing is converted to radians. For example, 4 items give 90 degrees, placing them
        // at (r,0), (0,r), (-r,0) and (0,-r); with zero items the loop never runs.
        float angle = Mathf.Deg2Rad * (360f / numberItems);
        for (int i = 0; i < numberItems; i++)
        {
            Vector2 pos = new Vector2(Mathf.Cos(angle * i) * radius,  Mathf.Sin(angle * i) * radius);
            // Parenting to this transform is what makes the spawned items follow the rotation
            // below.
            Instantiate(objItems, (Vector2)transform.position + pos, Quaternion.identity, transform);
        }
    }

    protected override void FixedUpdate()
    {
        if (GameManager.gameStatus == GameManager.GameStatus.Playing)
        {
            if (isRotateClockWise)
            {
                // Positive z rotation is counterclockwise in Unity's 2D view, so subtracting turns
                // clockwise.
                transform.eulerAngles -= new Vector3(0, 0, speedRotate * Time.fixedDeltaTime);
            }
            else
            {
                transform.eulerAngles += new Vector3(0, 0, speedRotate * Time.fixedDeltaTime);
            }
        }
    }
}
