/*
 * A ground enemy whose walking is done by the AIEnemyMoveLand on the same object; this class adds
 * contact and stomp damage, sounds and death. While alive and Playing, it casts a 0.1-unit ray
 * ahead from tfPointDamageDirection. If the ray hits the player's Character part, it damages the
 * player and turns the walker around. Landing on it costs it HP and bounces the player up. A
 * checkpoint notice keeps it out of Move until ObjectActivited, and after death it deactivates
 * after 4 s of Playing time.
 */
using UnityEngine;

public class EnemyMoveLandNoAttack : EnemyManager {
    [SerializeField]
    private float forceCollision;
    [Header("Attack")]
    [SerializeField]
    private float damageCollision;
    [SerializeField]
    private Transform tfPointDamageDirection;
    [SerializeField]
    private LayerMask layerPlayer;
    [Header("Sound")]
    [SerializeField]
    private AudioClip soundDamage;
    [SerializeField]
    private AudioClip soundDie;

    private AIEnemyMoveLand aIEnemyMoveLand;
    private bool isActiCheckPoint = false;
    private float timeDieCurrent = 0;
    private Animator animator;
    private RaycastHit2D hit;

    protected override void Awake () {
        base.Awake();

        aIEnemyMoveLand = GetComponent<AIEnemyMoveLand>();
        animator = GetComponent<Animator>();
    }

    protected override void Start() {
		base.Start();

        // Without a checkpoint the enemy walks at once; checkpoints notify in Awake, before Start.
        if (isActiCheckPoint == false) {
            enemyState = EnemyState.Move;
        }
	}

	public override void NotificationPointAcitivited() {
        base.NotificationPointAcitivited();

        isActiCheckPoint = true;
    }

    public override void ObjectActivited() {
        base.ObjectActivited();

        enemyState = EnemyState.Move;
    }

    protected override void FixedUpdate() {
        base.FixedUpdate();

        if (GameManager.gameStatus == GameManager.GameStatus.Playing) {
            if (enemyState != EnemyState.Died) {
                // (-localScale.x, 0) always points the way the enemy faces, given the
                // negative-scale-faces-right convention.
                hit = Physics2D.Raycast(tfPointDamageDirection.position, new Vector2(-transform.localScale.x, 0), 0.1f, LayerManager.instance.iLayerMaskPlayer);
                if (hit) {
                    if (PlayerManager.CheckBodyPartPlayerCollision(hit.transform.gameObject) == PlayerManager.BodyParts.Character) {
                        hit.transform.GetComponent<IObjectDamage>().ObjectDamage(base.gameObject, damageCollision, new Vector2(-transform.localScale.x, 0), forceCollision);
                        // After reversing, the ray points away from the player, so one contact
                        // does not hit again on every step.
                        aIEnemyMoveLand.ChangeDirectionMove();
                    }
                }
            } else {
                timeDieCurrent = timeDieCurrent + Time.fixedDeltaTime;
                if (timeDieCurrent > 4) {
                    gameObject.SetActive(false);
                }
            }
        }
    }

    protected override void Wounded() {
        base.Wounded();

        SoundManager.instance.PlaySFX(soundDamage);
    }

    /// <summary>
    /// base.Died is not called. Leaving Move also stops AIEnemyMoveLand, and the dynamic body lets
    /// the enemy fall.
    /// </summary>
    protected override void Died() {
        enemyState = EnemyState.Died;
        GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Dynamic;

        gameObject.layer = LayerManager.instance.iLayerNoCollisionPlayer;
        animator.SetBool("isDie", true);

        SoundManager.instance.PlaySFX(soundDie);
    }

    /// <summary>
    /// Only the player layer counts, and the caller supplies the damage. The push is upward with a
    /// random sideways part: a random value of 0.3 gives (0.3, 1) × forceCollision.
    /// </summary>
    public override void OnCollisionBelowEnter(GameObject objCollision, float damage) {
        base.OnCollisionBelowEnter(objCollision, damage);

        if (objCollision.layer == LayerManager.instance.iLayerPlayer) {
            LossHp(damage);
            objCollision.GetComponent<PlayerAction>().AddForce(new Vector2(Random.Range(-0.5f, 0.5f), 1) * forceCollision);
        }
    }

    protected override void OnDrawGizmos() {
        base.OnDrawGizmos();

        Gizmos.color = Color.red;

        // Editor line showing the 0.1-unit contact ray in the facing direction.
        Gizmos.DrawLine(tfPointDamageDirection.position, tfPointDamageDirection.position + new Vector3(-transform.localScale.x, 0, 0) * 0.1f);
    }
}
