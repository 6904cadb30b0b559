using UnityEngine;

/// <summary>
/// Anything that can be hurt: the attacker, the damage, the direction of the hit and its push.
/// </summary>
public interface IObjectDamage
{
    void ObjectDamage(GameObject objDamage, float damage, Vector2 directionAttack, float forceAction);
}
