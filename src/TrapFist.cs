/*
 * Drives a fist through endless strokes between its start position and a point height units above
 * it, with the speed shaped by an animation curve. Once play is on, FixedUpdate clears isStart and
 * starts Thrashing. The coroutine sets isStart again when the stroke lands, so each finished
 * stroke starts the next one, alternating up and down. Contact with the player's body deals damage
 * and a horizontal push.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class TrapFist : MonoBehaviourSample {
    [SerializeField]
    private float damage;
    [SerializeField]
    private float forcePushOut;
    [Range(0, 5)]
    [SerializeField]
    private float speedCombo;
    [SerializeField]
    private AnimationCurve animation;
    [SerializeField]
    private float height;

    [Header("Sound")]
    public AudioClip hitSound;

    private bool isStart;
    private Vector3 localEntry;
    private Vector3 localTarget;
    private bool direction;
    private bool isSoundPlay;

    protected override void Start() {
        base.Start();
        isStart = true;
        localEntry = transform.position;
        localTarget = localEntry + Vector3.up * height;
        isSoundPlay = false;
    }

    protected override void FixedUpdate() {
        if (GameManager.gameStatus == GameManager.GameStatus.Playing && isStart == true) {
            isStart = false;
            StartCoroutine(Thrashing());
        }
    }

    private IEnumerator Thrashing() {
        var speedCurrentThrashing = animation.Evaluate(0f);
        float timeCurrent = 0;
        // Picks the far end of the stroke: from the entry point it heads for the raised target,
        // and from anywhere else it heads back to the entry point.
        Vector3 localTargetCurrent = transform.position == localEntry ? localTarget : localEntry;
        // The loop stops within 0.1 units, since a curve-driven step may not land exactly on the
        // end. The snap after the loop then makes the next stroke's equality check succeed.
        while (Vector3.Magnitude(transform.position - localTargetCurrent) >= .1) {
            timeCurrent += Time.fixedDeltaTime;
            speedCurrentThrashing = animation.Evaluate(timeCurrent) * speedCombo;
            // Each step is the curve value times speedCombo, divided by 5. For example, a curve
            // value of 1.5 with speedCombo 2 moves 0.6 units per step.
            transform.position = Vector2.MoveTowards(transform.position, localTargetCurrent, speedCurrentThrashing / 5);
            yield return null;
        }
        isStart = true;
        transform.position = localTargetCurrent;
        // The hit sound plays only on the stroke that returns to the entry point, and only while
        // the fist is on screen.
        if (isSoundPlay == true && Vector3.Magnitude(transform.position - localEntry) == 0) {
            SoundManager.instance.PlaySFX(hitSound);
        }
    }

    protected override void OnBecameVisible() {
        base.OnBecameVisible();
        isSoundPlay = true;
    }

    protected override void OnBecameInvisible() {
        base.OnBecameInvisible();
        isSoundPlay = false;
    }

    protected override void OnCollisionEnter2D(Collision2D collision) {
        if (PlayerManager.CheckBodyPartPlayerCollision(collision.gameObject) == PlayerManager.BodyParts.Character) {
            // The push goes away from the fist; an equal x counts as the player being on the
            // right.
            var damageDirection = transform.position.x > collision.transform.position.x ? Vector2.left : Vector2.right;
            collision.gameObject.GetComponent<IObjectDamage>().ObjectDamage(gameObject, damage, damageDirection, forcePushOut);
        }
    }

    private void OnDrawGizmosSelected() {
        Gizmos.color = Color.green;
        Gizmos.DrawLine(transform.position, transform.position + Vector3.up * height);
    }
}
