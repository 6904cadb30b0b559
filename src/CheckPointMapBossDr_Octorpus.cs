/*
 * A level trigger that brings the boss in. When the player's Character enters while the game is
 * Playing and the player is not dead, it passes the appear point and the hand start points to
 * BossDr_OctopusAppear. It then disables its own collider so it fires only once. The hand points
 * are read at Awake from the children of tfListTFAttackHandRobot, in child order, which decides
 * which hand starts where.
 */
using System.Collections.Generic;
using UnityEngine;

public class CheckPointMapBossDr_Octorpus : MonoBehaviourSample
{
    [SerializeField]
    private BossDr_Octopus bossManager;

    [SerializeField]
    private Transform pointLocalAppear;

    [SerializeField]
    private Transform tfListTFAttackHandRobot;

    private BoxCollider2D boxCollider;

    private List<Vector2> listPointAttackHandRobot = new List<Vector2>();

    protected override void Awake()
    {
        base.Awake();
        boxCollider = GetComponent<BoxCollider2D>();

        foreach(Transform obj in tfListTFAttackHandRobot)
        {
            if(obj.parent == tfListTFAttackHandRobot)
            {
                // Positions are recorded once here, so moving the point objects later does not
                // change the list.
                listPointAttackHandRobot.Add(obj.position);
            }
        }
    }

    protected override void OnTriggerEnter2D(Collider2D collision)
    {
        if(GameManager.gameStatus == GameManager.GameStatus.Playing &&
            Singleton<PlayerManager>.instance.playerState != PlayerManager.PlayerState.Died &&
            PlayerManager.CheckBodyPartPlayerCollision(collision.gameObject) == PlayerManager.BodyParts.Character)
        {
            bossManager.BossDr_OctopusAppear(pointLocalAppear.position, listPointAttackHandRobot);
            // The collider is disabled even if the boss is not in Hide and the appear call does
            // nothing.
            boxCollider.enabled = false;
        }
    }

    protected override void OnDrawGizmos()
    {
        Gizmos.color = Color.red;
        foreach (Transform obj in tfListTFAttackHandRobot)
        {
            if (obj.parent == tfListTFAttackHandRobot)
            {
                // Marks each hand start point with a 0.5-radius circle in the editor.
                Gizmos.DrawWireSphere(obj.position, .5f);
            }
        }
    }
}
