/*
 * Launches the player: on a below-collision with an object on the player layer, it adds
 * forceSpring to that object's PlayerAction, sets the animator's isSpring flag and plays a sound.
 * EventAnimationEndSpring clears the flag again.
 */
using UnityEngine;

public class TrapSpring : TrapManager
{
    [SerializeField] private Vector2 forceSpring;

    [Header("Sound")]
    [SerializeField] private AudioClip aCSpring;

    private Animator animator;

    protected override void Awake()
    {
        base.Awake();
        animator = GetComponent<Animator>();
    }
    public override void OnCollisionBelowEnter(GameObject objCollision, float damage)
    {
        base.OnCollisionBelowEnter(objCollision, damage);

        if (objCollision.layer == LayerManager.instance.iLayerPlayer)
        {
            // Requires the player-layer object to carry a PlayerAction component.
            objCollision.GetComponent<PlayerAction>().AddForce(forceSpring);

            animator.SetBool("isSpring", true);
            
            // sound
            SoundManager.instance.PlaySFX(aCSpring);
        }
    }

    public void EventAnimationEndSpring()
    {
        animator.SetBool("isSpring", false);
    }

}
