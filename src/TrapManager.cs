/*
 * Base for traps. It is a CollisionObject that implements IObjectActivited and
 * IObjectLoadPointSave with empty virtual hooks for subclasses to override. Died deactivates the
 * GameObject.
 */
using UnityEngine;
using UnityEngine.UI;

public class TrapManager : CollisionObject, IObjectActivited, IObjectLoadPointSave {
    #region Built-in Methods
    protected override void Awake() {
        base.Awake();
    }

    protected override void Start() {
        base.Start();
    }

    #region IObjectActivited
    public virtual void NotificationPointAcitivited() { }

    public virtual void ObjectActivited() { }

    public virtual void ResetObject() { }
    #endregion

    #region IObjectDamage
    public override void ObjectDamage(GameObject objDamage, float damage, Vector2 directionAttack, float forceAction) {
        base.ObjectDamage(objDamage, damage, directionAttack, forceAction);
    }

    protected virtual void Died() {
        gameObject.SetActive(false);
    }
    #endregion
    #endregion
}
