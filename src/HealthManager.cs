/*
 * Draws a countdown bar from elapsed and total time. It sets the sprite width to the remaining
 * fraction, colors it colorMuchHP above one half and colorLittleHP at one half or below, and hides
 * the whole object once nothing remains.
 */
using UnityEngine;

public class HealthManager : MonoBehaviourSample
{
    [SerializeField]
    private SpriteRenderer spriteHp;
    [SerializeField]
    private Color colorMuchHP = Color.green;
    [SerializeField]
    private Color colorLittleHP = Color.red;
    public void UpdateHealth(float hpCurrent , float hpMax)
    {
        // Clamping keeps the remaining fraction from going negative after time runs out.
        if(hpCurrent > hpMax)
        {
            hpCurrent = hpMax;
        }
        // Shown while time is left; when nothing is left, the bar hides itself.
        gameObject.SetActive(true);
        if(hpMax - hpCurrent <= 0)
        {
            hpCurrent = 0;
            gameObject.SetActive(false);
        }
        // For example, hpCurrent 3 of hpMax 10 gives 0.7, drawn at width 0.7 in colorMuchHP, while
        // exactly 0.5 already uses colorLittleHP.
        float localHpProp = (hpMax - hpCurrent) / hpMax;
        if(localHpProp > 0.5f)
        {
            spriteHp.color = colorMuchHP;
        }
        else
        {
            spriteHp.color = colorLittleHP;
        }
        spriteHp.size = new Vector2(localHpProp , spriteHp.size.y);
    }
}
