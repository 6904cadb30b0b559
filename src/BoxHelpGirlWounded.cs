/*
 * When spider silk hits this box while the linked girl is in her Life state, it passes its own
 * position to GirlWoundedHelpMe.BoxBreak and disables its collider so it breaks once; ResetObject
 * re-enables the collider after a checkpoint load.
 */
using UnityEngine;

public class BoxHelpGirlWounded : MonoBehaviourSample, IObjectDamage, IObjectLoadPointSave
{
    [SerializeField] private GirlWoundedHelpMe girlWoundedHelpMe;
    public void ObjectDamage(GameObject objDamage, float damage, Vector2 directionAttack, float forceAction)
    {
        if(girlWoundedHelpMe.girlState == GirlWoundedHelpMe.GirlState.Life)
        {
            if (PlayerManager.CheckBodyPartPlayerCollision(objDamage) == PlayerManager.BodyParts.SpriderSilk)
            {
                girlWoundedHelpMe.BoxBreak(transform.position);
                GetComponent<Collider2D>().enabled = false;
            }
        }
    }

    public void ResetObject()
    {
        GetComponent<Collider2D>().enabled = true;
    }
}
