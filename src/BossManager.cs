/*
 * Base for bosses: holds the boss state and score reward and takes damage through IObjectDamage.
 * Each hook is an empty virtual method that a subclass such as BossVenom overrides.
 */
using UnityEngine;

public class BossManager : MonoBehaviourSample,IObjectDamage
{
    [SerializeField] protected int pointReward = 100;
    [System.Serializable]
    public enum BossState
    {
        Hide,
        Appear,
        Idle,
        Move,
        Jump,
        Attack,
        Effect,
        Disappear,
        Die
    }    
    /// <summary>
    /// Only ChangeBossState can set this, so an override of that method can filter every state
    /// change.
    /// </summary>
    public BossState bossState { get; private set; }
    public virtual void ChangeBossState(BossState _bossState)
    {
        bossState = _bossState;
    }   
    public virtual void BossAppear(Vector2 local)
    {

    }    
    public virtual void BossDisappear()
    {

    }    
    public virtual void BossAttack()
    {
        
    }
    public virtual void ObjectDamage(GameObject objDamage, float damage, Vector2 directionAttack, float forceAction)
    {
       
    }
    public virtual void LossHp()
    {

    }    
    public virtual void BossDie()
    {

    }    

}
