/*
 * Summons the boss once, when the player's living character enters this trigger during play. It
 * calls BossAppear at the appear point and then disables its own box collider, so later entries do
 * nothing.
 */
using UnityEngine;

public class CheckPointMapBoss : MonoBehaviourSample
{
    [SerializeField] private BossManager bossManager;
    [SerializeField] private Transform tfPointAppear;
    private BoxCollider2D boxCollider;
    protected override void Awake()
    {
        base.Awake();
        boxCollider = GetComponent<BoxCollider2D>();

    }
    protected override void OnTriggerEnter2D(Collider2D collision)
    {
        if(GameManager.gameStatus == GameManager.GameStatus.Playing && Singleton<PlayerManager>.instance.playerState != PlayerManager.PlayerState.Died)
        {
            if(PlayerManager.CheckBodyPartPlayerCollision(collision.gameObject) == PlayerManager.BodyParts.Character)
            {
                bossManager.BossAppear(tfPointAppear.position);
                boxCollider.enabled = false;
            }    
        }    

    }    
}
