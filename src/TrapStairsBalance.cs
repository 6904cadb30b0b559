/*
 * Tilted platform that levels itself. While the game is Playing and the player has left it, each
 * physics step turns its z rotation toward 0; a player landing on it again stops the return.
 */
using UnityEngine;

public class TrapStairsBalance : TrapManager
{
    [SerializeField] private float speedRotation;

    private bool isMove;
 
    protected override void FixedUpdate()
    {
        base.FixedUpdate();
        if(GameManager.gameStatus == GameManager.GameStatus.Playing)
        {
            if (isMove)
            {
                // MoveTowardsAngle takes the shorter way round and moves at most fixedDeltaTime ×
                // speedRotation degrees, so 0.02 × 90 gives 1.8° per step.
                transform.localEulerAngles = new Vector3(0f, 0f, Mathf.MoveTowardsAngle(transform.localEulerAngles.z, 0,Time.fixedDeltaTime * speedRotation) ) ;

                if(transform.localEulerAngles.z == 0f)
                {
                    isMove = false;
                }
            }
           
        }
    }

    public override void OnCollisionBelowEnter(GameObject objCollision, float damage)
    {
        if (objCollision.layer == LayerManager.instance.iLayerPlayer)
        {
            isMove = false;
        }
    }
    public override void OnCollisionBelowExit(GameObject objCollision, float damage)
    {
        base.OnCollisionBelowExit(objCollision, damage);
        if(objCollision.layer == LayerManager.instance.iLayerPlayer)
        {
            isMove = true;
        }
    }

   

}
