/*
 * Acts as a one-shot trigger zone for the joker boss. When the living player character enters it
 * during play, it calls BossAppear with the appear and entry points. It then disables its own
 * collider so that further entries do not trigger again.
 */
using UnityEngine;

public class CheckPointMapBossJoker : MonoBehaviourSample {

    [SerializeField]
    BossJoker bossJoker;
    [SerializeField]
    Transform tfPointAppear;
    [SerializeField]
    Transform tfPointEntry;

    BoxCollider2D boxCollider;

    protected override void Awake()
    {
        base.Awake();
        boxCollider = GetComponent<BoxCollider2D>();
    }

    protected override void OnTriggerEnter2D(Collider2D collision)
    {
        if (  GameManager.gameStatus == GameManager.GameStatus.Playing
            && Singleton<PlayerManager>.instance.playerState != PlayerManager.PlayerState.Died
            && PlayerManager.CheckBodyPartPlayerCollision(collision.gameObject) == PlayerManager.BodyParts.Character)
        {
            bossJoker.BossAppear(tfPointAppear.position, tfPointEntry.position);
            // With the collider disabled, no further trigger calls reach this component.
            boxCollider.enabled = false;
        }
    }
}
