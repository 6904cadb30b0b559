using UnityEngine;

/// <summary>
/// quai vat di chuyen len xuong, bien mat khi bi tan cong
/// </summary>
public class BabyMoveVertical : TrapMoveVertical
{
    public override void ResetObject()
    {
        base.ResetObject();
        gameObject.SetActive(true);
    }

    public override void ObjectDamage(GameObject objDamage, float damage, Vector2 directionAttack, float forceAction)
    {
        base.ObjectDamage(objDamage, damage, directionAttack, forceAction);
        gameObject.SetActive(false);
    }
}
