/*
 * Times the shield effect. StartEffectItemsShield sets the duration and zeroes the elapsed time,
 * and while enabled during play each physics step adds to it until it exceeds the duration, when
 * the player property is told to stop the shield.
 */
using UnityEngine;

public class EffectItemsShield : MonoBehaviourSample
{
    private bool isEffect;
    private float timeEffect;
    private float timeEffectCurrent;

    public void StartEffectItemsShield(float time)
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
                Singleton<PlayerManager>.instance.playerProperty.StopEffectShield();
            }
        }
    }
    #endregion
}
