using UnityEngine;

/// <summary>
/// Contacts that the player's sensors report on a side: its body collider, forward, above and
/// below.
/// </summary>
public interface ICollisionObject
{
    void OnCollisionColliderEnter(GameObject objCollision, float damage);
    void OnCollisionColliderExit(GameObject objCollision, float damage);

    void OnCollisionForwardEnter(GameObject objCollision, float damage);
    void OnCollisionForwardStay(GameObject objCollision, float damage);
    void OnCollisionForwardExit(GameObject objCollision, float damage);

    void OnCollisionUpperEnter(GameObject objCollision, float damage);
    void OnCollisionUpperStay(GameObject objCollision, float damage);
    void OnCollisionUpperExit(GameObject objCollision, float damage);

    void OnCollisionBelowEnter(GameObject objCollision, float damage);
    void OnCollisionBelowStay(GameObject objCollision, float damage);
    void OnCollisionBelowExit(GameObject objCollision, float damage);
}
