/*
 * Runs a timed energy effect that damages enemies it overlaps. While the object is enabled and the
 * game is Playing, each physics step adds to the elapsed time, and once it exceeds the duration
 * set by StartEffectItemsEnergy the player property is asked to stop the effect.
 */
using UnityEngine;

public class EffectItemsEnergy : MonoBehaviourSample
{
    [SerializeField]
    private float damageAttack;

    private bool isEffect;
    private float timeEffect;
    private float timeEffectCurrent;

    public void StartEffectItemsEnergy(float time)
    {
        timeEffect = time;
        timeEffectCurrent = 0;
    }

    #region MonoBehaviourSample
    protected override void OnEnable()
    {
        isEffect = true;
    }

    protected override void OnDisable()
    {
        isEffect = false;
    }

    protected override void FixedUpdate()
    {
        base.FixedUpdate();

        if (GameManager.gameStatus == GameManager.GameStatus.Playing && isEffect)
        {
            timeEffectCurrent += Time.fixedDeltaTime;

            if (timeEffectCurrent > timeEffect)
            {
                Singleton<PlayerManager>.instance.playerProperty.StopEffectItemsEnergy();
            }
        }
    }

    protected override void OnTriggerStay2D(Collider2D collision)
    {
        // Boss-tagged colliders are skipped. Other enemy-layer colliders with an IObjectDamage
        // take damageAttack on every physics step they stay inside, with zero direction and force
        // 100.
        if (collision.gameObject.layer == Singleton<LayerManager>.instance.iLayerEnemy && collision.tag != "Boss" && collision.GetComponent<IObjectDamage>() != null)
        {
            collision.GetComponent<IObjectDamage>().ObjectDamage(gameObject, damageAttack, Vector2.zero, 100f);
        }
    }
    #endregion
}
