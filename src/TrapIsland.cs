/*
 * Moves a platform along a chain of waypoints, but only while the player stays in below contact
 * with it. It advances to the next waypoint each time it reaches the current one and stops after
 * the last. The player is parented to it while in contact. ResetObject returns it to the first
 * waypoint.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TrapIsland : TrapManager {
    #region Variables
    [SerializeField]
    private float speedMove;

    [Space]
    [SerializeField]
    private Transform tfPathMove;

    private List<Transform> listPathMove;
    private int indexMove;
    #endregion
    #region Built-in Methods
    protected override void Start() {
        base.Start();
        listPathMove = new List<Transform>();
        // GetComponentsInChildren lists tfPathMove itself first and then its children in hierarchy
        // order, so the route starts at the path root.
        foreach (var item in tfPathMove.GetComponentsInChildren<Transform>()) {
            listPathMove.Add(item);
        }

        indexMove = 0;
        transform.position = listPathMove[0].position;
    }

    public override void ResetObject() {
        base.ResetObject();
        indexMove = 0;
        transform.position = listPathMove[0].position;
    }

    public override void OnCollisionBelowEnter(GameObject objCollision, float damage) {
        base.OnCollisionBelowEnter(objCollision, damage);
        if (PlayerManager.CheckBodyPartPlayerCollision(objCollision) == PlayerManager.BodyParts.Character) {
            objCollision.transform.parent = transform;
        }
    }

    public override void OnCollisionBelowExit(GameObject objCollision, float damage) {
        base.OnCollisionBelowExit(objCollision, damage);
        if (PlayerManager.CheckBodyPartPlayerCollision(objCollision) == PlayerManager.BodyParts.Character) {
            PlayerManager.instance.SetParent(objCollision.transform);
        }
    }

    public override void OnCollisionBelowStay(GameObject objCollision, float damage) {
        if (GameManager.gameStatus == GameManager.GameStatus.Playing
            && objCollision.layer == LayerManager.instance.iLayerPlayer && indexMove < listPathMove.Count) {
            transform.position = Vector2.MoveTowards(transform.position, listPathMove[indexMove].position, speedMove * Time.fixedDeltaTime);
            if ((Vector2)transform.position == (Vector2)listPathMove[indexMove].position) {
                // For example, a root plus two children gives three entries: indexMove steps
                // through 0, 1 and 2, and reaching 3 ends the ride.
                indexMove += 1;
            }
        }
    }

    protected override void OnDrawGizmos() {
        Gizmos.color = Color.green;
        Transform tfPrev = null;
        foreach (var item in tfPathMove.GetComponentsInChildren<Transform>()) {
            if (tfPrev != null) {
                Gizmos.DrawLine(tfPrev.position, item.position);
            }
            tfPrev = item;
        }
    }
    #endregion
}
