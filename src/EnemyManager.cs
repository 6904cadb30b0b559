/*
 * Base for enemies that holds hit points and a state value, and turns damage into either a wound
 * or a death. ObjectDamage passes damage to LossHp, which calls Wounded while Hp stays positive.
 * Otherwise it adds pointReward to GameLevelManager and calls Died, whose default just deactivates
 * the object.
 */
using UnityEngine;

public class EnemyManager : CollisionObject, IObjectActivited
{
    [SerializeField]
    protected float Hp;
    [HideInInspector, Space]
    public EnemyState enemyState;
    [Header("Reward")]
    [SerializeField] private int pointReward = 100;

    #region CACH DUNG DELEGATE
    public event delegateEnterChangeLocalTarget enterChangeLocalTarget;
    public delegate void delegateEnterChangeLocalTarget(Vector2 localTarget, EnemyState stateEnter, EnemyState stateExit);
    #endregion

    protected override void Awake()
    {
        base.Awake();
        enemyState = EnemyState.Idle;
    }
    protected override void Start()
    {
        base.Start();
    }

    public virtual void NotificationPointAcitivited()
    {

    }
    public virtual void ObjectActivited()
    {

    }


    #region Cach dung Delegate - Event
    public void ChangeLocalTarget(Vector2 localTarget, EnemyState stateEnter, EnemyState stateExit)
    {
        // Raises the event without a null check, so calling this with no subscriber throws a
        // NullReferenceException.
        enterChangeLocalTarget(localTarget, stateEnter, stateExit);
    }
    #endregion
    public override void ObjectDamage(GameObject objDamage, float damage, Vector2 directionAttack, float forceAction)
    {
        base.ObjectDamage(objDamage, damage, directionAttack, forceAction);
        LossHp(damage);
    }
    protected virtual void LossHp(float damage)
    {
        // Dead enemies ignore damage. Hp 3 hit for 2 leaves 1 and calls Wounded; a second hit of 2
        // leaves -1, pays the reward and calls Died. Exactly 0 also counts as death.
        if (enemyState != EnemyState.Died)
        {
            Hp -= damage;
            if (Hp > 0)
            {
                Wounded();
            }
            else
            {
                Singleton<GameLevelManager>.instance.AddPoint(pointReward);
                Died();
            }
        }
    }
    protected virtual void Died()
    {
        gameObject.SetActive(false);
    }
    protected virtual void Wounded()
    {

    }
    public enum EnemyState
    {
        Idle,
        Move,
        Attack,
        Wounded,
        Died
    }
}
