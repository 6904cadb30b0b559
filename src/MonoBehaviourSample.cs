/*
 * Declares Unity's lifecycle, rendering, collision, trigger, gizmo and destroy messages as empty
 * protected virtual methods. Subclasses override only what they need and can call base. Every body
 * here is empty, so calling base adds no behaviour.
 */
using UnityEngine;

public class MonoBehaviourSample : MonoBehaviour
{
    protected virtual void Awake() { }
    protected virtual void OnEnable() { }
    protected virtual void OnDisable() { }

    protected virtual void Start() { }

    protected virtual void FixedUpdate() { }
    protected virtual void Update() { }
    protected virtual void LateUpdate() { }

    //Game rendering
    protected virtual void OnBecameVisible() { }
    protected virtual void OnBecameInvisible() { }

    //Object collision system
    protected virtual void OnCollisionEnter2D(Collision2D collision) { }
    protected virtual void OnCollisionStay2D(Collision2D collision) { }
    protected virtual void OnCollisionExit2D(Collision2D collision) { }

    //Object collision trigger system
    protected virtual void OnTriggerEnter2D(Collider2D collision) { }
    protected virtual void OnTriggerStay2D(Collider2D collision) { }
    protected virtual void OnTriggerExit2D(Collider2D collision) { }

    protected virtual void OnDrawGizmos() { }
    protected virtual void OnDrawGizmosSelected() { }

    protected virtual void OnDestroy() { }
}
