/*
 * Works like its vertical moving base trap, but it hides its GameObject whenever it takes damage
 * and shows it again on reset.
 */
using UnityEngine;
using UnityEngine.UI;

public class TrapFish: TrapMoveVerticalDirection {
    public override void ResetObject() {
        base.ResetObject();
        gameObject.SetActive(true);
    }

    public override void ObjectDamage(GameObject objDamage, float damage, Vector2 directionAttack, float forceAction) {
        base.ObjectDamage(objDamage, damage, directionAttack, forceAction);
        gameObject.SetActive(false);
    }
}
