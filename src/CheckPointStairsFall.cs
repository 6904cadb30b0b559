/*
 * When the player's main body enters, starts the linked stairs fall and turns off its own box
 * collider so it triggers only once.
 */
using UnityEngine;

public class CheckPointStairsFall : MonoBehaviour
{
    [SerializeField]
    private TrapStairsFall trapStairsFall;

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (PlayerManager.CheckBodyPartPlayerCollision(other.gameObject) == PlayerManager.BodyParts.Character)
        {
            trapStairsFall.StartStairsFall();
            GetComponent<BoxCollider2D>().enabled = false;
        }
    }
}
