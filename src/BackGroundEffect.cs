/*
 * Scrolls two background materials sideways in step with the main camera, each at its own rate,
 * for a parallax look. Each physics step measures how far the camera has moved in x since Start
 * and writes a wrapped fraction of that distance into the texture's x offset. The existing y
 * offset is kept.
 */
using UnityEngine;

public class BackGroundEffect : MonoBehaviour
{
    [SerializeField]
    private Renderer backGroundMountain;

    [SerializeField]
    private float speedMountain;

    [SerializeField]
    private Renderer backGroundTree;

    [SerializeField]
    private float speedTree;

    private Transform tfTarget;

    private float startFosX;

    private float distanceCamera;

    private float distanceGroundMove;

    private void Start()
    {
        tfTarget = Camera.main.transform;
        startFosX = Camera.main.transform.position.x;
    }

    private void FixedUpdate()
    {
        distanceCamera = tfTarget.position.x - startFosX;

        if (backGroundMountain != null)
        {
            // Example: the camera moved 12.5 units and speedMountain is 0.1, so 1.25 % 1 gives
            // 0.25. In C# a negative distance gives a negative remainder, such as -0.25.
            distanceGroundMove = (distanceCamera * speedMountain) % 1;
            backGroundMountain.material.mainTextureOffset = new Vector2(distanceGroundMove, backGroundMountain.material.mainTextureOffset.y);
        }

        if (backGroundTree != null)
        {
            distanceGroundMove = (distanceCamera * speedTree) % 1;
            backGroundTree.material.mainTextureOffset = new Vector2(distanceGroundMove, backGroundTree.material.mainTextureOffset.y);
        }
    }
}
