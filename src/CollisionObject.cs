/*
 * Base class of empty virtual hooks for contact on each side (collider, forward, below, upper),
 * each with enter and exit and all but the collider side with stay, plus a damage hook; subclasses
 * override only what they need and the rest do nothing.
 */
using UnityEngine;

public class CollisionObject : MonoBehaviourSample, ICollisionObject, IObjectDamage
{
    public virtual void OnCollisionColliderEnter(GameObject objCollision, float damage)
    {
    }

    public virtual void OnCollisionColliderExit(GameObject objCollision, float damage)
    {
    }

    public virtual void OnCollisionForwardEnter(GameObject objCollision, float damage)
    {
    }
    public virtual void OnCollisionForwardStay(GameObject objCollision, float damage)
    {
    }
    public virtual void OnCollisionForwardExit(GameObject objCollision, float damage)
    {
    }


    public virtual void OnCollisionBelowEnter(GameObject objCollision, float damage)
    {
    }

    public virtual void OnCollisionBelowStay(GameObject objCollision, float damage)
    {
    }

    public virtual void OnCollisionBelowExit(GameObject objCollision, float damage)
    {
    }


    public virtual void OnCollisionUpperEnter(GameObject objCollision, float damage)
    {
    }

    public virtual void OnCollisionUpperStay(GameObject objCollision, float damage)
    {
    }

    public virtual void OnCollisionUpperExit(GameObject objCollision, float damage)
    {
    }

    /// <summary>
    /// Receives the hit direction and force along with the amount; empty here, so an object takes
    /// no damage unless a subclass overrides this.
    /// </summary>
    public virtual void ObjectDamage(GameObject objDamage, float damage, Vector2 directionAttack, float forceAction)
    {

    }
}
