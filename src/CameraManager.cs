/*
 * Follows the player in LateUpdate while Playing and clamps the camera inside a box. tfLimitOn
 * marks the top-right corner and tfLimitBelow the bottom-left. UpdateLimitHorizontal replaces the
 * horizontal range and recenters the camera. UpdateMainCamera sets the position directly.
 */
using UnityEngine;

public class CameraManager : MonoBehaviourSample
{
    private float localLimitRight;
    private float localLimitLeft;
    private float localLimitOn;
    private float localLimitBelow;

    [SerializeField]
    private Transform tfLimitOn;

    [SerializeField]
    private Transform tfLimitBelow;

    private float localCameraX;
    private float localCameraY;
    private float localCameraZ;

    private float widthCamera;

    private float smoothLookVelocityX;
    private float smoothLookVelocityY;

    protected override void Start()
    {
        base.Start();
        // orthographicSize is half the view height. It serves as the vertical margin, and half of
        // it is the horizontal lead.
        widthCamera = Camera.main.orthographicSize;

        localLimitRight = tfLimitOn.position.x;
        localLimitLeft = tfLimitBelow.position.x;

        localLimitOn = tfLimitOn.position.y;
        localLimitBelow = tfLimitBelow.position.y;

        // Logs an error when the corners are swapped on either axis, because the clamps below
        // assume left < right and below < on.
        if(localLimitBelow > localLimitOn)
        {
            Debug.LogError("Can chinh lai Limit Camera");
        }
        if(localLimitLeft > localLimitRight)
        {
            Debug.LogError("Can chinh lai Limit Camera");
        }
        // A z of -10 keeps the camera in front of the 2D scene.
        localCameraZ = -10;
    }

    public void UpdateMainCamera(Vector2 local)
    {
        localCameraX = local.x;
        localCameraY = local.y;
        transform.position = new Vector3(localCameraX, localCameraY, localCameraZ);
    }

    public void UpdateLimitHorizontal(float localRight, float localLeft)
    {
        // The new right limit adds the orthographic size to the given value.
        localLimitRight = localRight + Camera.main.orthographicSize;
        localLimitLeft = localLeft;
        transform.position = new Vector3(localLimitLeft + Camera.main.orthographicSize, (tfLimitOn.position.y + tfLimitBelow.position.y)/2, -10);
    }

    protected override void LateUpdate()
    {
        if(GameManager.gameStatus == GameManager.GameStatus.Playing)
        {
            // The camera sits ahead of the player by half of widthCamera. Example: a size of 5
            // puts the camera at player x + 2.5.
            localCameraX = Singleton<PlayerManager>.instance.tfPlayer.position.x + widthCamera / 2;
            localCameraY = Singleton<PlayerManager>.instance.tfPlayer.position.y;

            // A fixed 3-unit margin applies on both sides. Example: with a left limit of 0 the
            // camera x never goes below 3.
            if(localCameraX < localLimitLeft + 3f)
            {
                localCameraX = localLimitLeft + 3f;
            }
            else if(localCameraX > localLimitRight - 3f)
            {
                localCameraX = localLimitRight - 3f;
            }

            // Example: with a bottom limit of 0 and a size of 5, the camera y never goes below 5,
            // which keeps the bottom of the view at the limit.
            if(localCameraY < localLimitBelow + widthCamera)
            {
                localCameraY = localLimitBelow + widthCamera;
            } 
            else if (localCameraY > localLimitOn - widthCamera)
            {
                localCameraY = localLimitOn - widthCamera;
            }

            transform.position = new Vector3(localCameraX, localCameraY, localCameraZ);
        }
    }

    protected override void OnDrawGizmos()
    {
        Gizmos.color = Color.red;
        Vector3 center = (tfLimitOn.position + tfLimitBelow.position) / 2;
        // The corner minus the center is the half extent, so doubling it gives a box that spans
        // both corners.
        Vector3 size = tfLimitBelow.position - center;
        Gizmos.DrawWireCube(center, 2*size);
    }
}
