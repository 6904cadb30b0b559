/*
 * Drifts a cloud mesh's texture sideways and reverses direction at random intervals. Both the
 * speed and the next interval are re-rolled from their inspector ranges at each reversal.
 */
using UnityEngine;

public class CloudEffect : MonoBehaviour
{
    private MeshRenderer mesCloud;

    [SerializeField]
    private Vector2 speedMove;

    [SerializeField]
    private Vector2 timeRandomDirection;

    private float speedMoveCurrent;
    private float timeMove;
    private float timeCurrent;
    private bool isMoveRight;

    private float offsetEffect;

    private void Awake()
    {
        mesCloud = GetComponent<MeshRenderer>();
    }

    private void Start()
    {
        timeCurrent = 0;

        // Both are float Random.Range picks, inclusive of the range ends.
        speedMoveCurrent = Random.Range(speedMove.x, speedMove.y);
        timeMove = Random.Range(timeRandomDirection.x, timeRandomDirection.y);
    }
    private void Update()
    {
        timeCurrent += Time.deltaTime;
        if(timeCurrent > timeMove)
        {
            // isMoveRight starts false, so the cloud drifts left until the first reversal.
            isMoveRight = !isMoveRight;
            timeCurrent = 0;

            speedMoveCurrent = Random.Range(speedMove.x, speedMove.y);
            timeMove = Random.Range(timeRandomDirection.x, timeRandomDirection.y);
        }

        if (isMoveRight)
        {
            // offsetEffect is the running offset shared by both directions, so after a reversal with
            // a new speed the texture slides back from where it stopped instead of jumping.
            offsetEffect += Time.deltaTime * speedMoveCurrent;
            mesCloud.material.mainTextureOffset = new Vector2(offsetEffect, mesCloud.material.mainTextureOffset.y);
        }
        else
        {
            // Moving left subtracts the same per-second speed, so the offset can run negative.
            offsetEffect -= Time.deltaTime * speedMoveCurrent;
            mesCloud.material.mainTextureOffset = new Vector2(offsetEffect, mesCloud.material.mainTextureOffset.y);
        }
    }
}
