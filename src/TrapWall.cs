/*
 * Hurts the player on contact: an object on the player layer takes damage through its
 * IObjectDamage component, plus a sideways push of forceAction away from the wall.
 */
using UnityEngine;

public class TrapWall : TrapManager
{
    [SerializeField] private float damage;
    [SerializeField] private float forceAction;
   
    protected override void OnCollisionEnter2D(Collision2D objCollision)
    {
        base.OnCollisionEnter2D(objCollision);

        if(objCollision.gameObject.layer == LayerManager.instance.iLayerPlayer)
        {
            // The direction comes from x positions only; a player exactly at the wall's x is
            // pushed left.
            Vector2 directionForce = transform.position.x < objCollision.transform.position.x ? Vector2.right : Vector2.left;

            objCollision.gameObject.GetComponent<IObjectDamage>().ObjectDamage(gameObject, damage, directionForce, forceAction);
        }
    }
  
}
