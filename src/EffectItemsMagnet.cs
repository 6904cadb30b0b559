/*
 * Pulls nearby pickups toward the player for a limited time. Items that enter the scaled trigger
 * are remembered in a list and moved every physics step, and items still inside the trigger are
 * moved again by the stay callback. The timer runs only while the object is enabled and the game
 * is Playing. StartEffectItemsMagnet resets the timer and the list and sets the reach.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class EffectItemsMagnet : MonoBehaviourSample
{
    [SerializeField]
    private float speedMoveItems = 5;

    private bool isEffect;
    private float timeEffect;
    private float timeEffectCurrent;

    /// <summary>
    /// Only coins are removed on exit. Energy, HP and shield items stay listed after leaving and
    /// are dropped only once they are destroyed.
    /// </summary>
    private List<GameObject> listObjEffect = new List<GameObject>();

    #region MonoBehaviourSample
    protected override void Awake()
    {
        base.Awake();
    }

    public void StartEffectItemsMagnet(float time, float radius)
    {
        timeEffect = time;
        timeEffectCurrent = 0;
        listObjEffect.Clear();

        // Scales this object, and any collider on it, by radius in x and y, so a radius of 3
        // triples the trigger's reach.
        transform.localScale = new Vector3(radius, radius, 0);
    }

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
                Singleton<PlayerManager>.instance.playerProperty.StopEffectItemsMagnet();
            }

            // Iterating a copy lets destroyed entries be removed without breaking the loop.
            foreach (GameObject objItem in listObjEffect.ToArray())
            {
                if (objItem == null)
                {
                    listObjEffect.Remove(objItem);
                }
                else
                {
                    // Inside FixedUpdate, Time.deltaTime returns the fixed step, so each item
                    // moves at most speedMoveItems times that step.
                    objItem.transform.position = Vector2.MoveTowards(objItem.transform.position, Singleton<PlayerManager>.instance.tfPlayer.position, speedMoveItems * Time.deltaTime);
                }
            }
        }
    }

    protected override void OnTriggerEnter2D(Collider2D collision)
    {
        if (GameManager.gameStatus == GameManager.GameStatus.Playing)
        {
            if (collision.GetComponent<ItemsCoin>() != null || collision.GetComponent<ItemsEnergy>() != null ||
                collision.GetComponent<ItemsRecoverHp>() != null || collision.GetComponent<ItemsShield>() != null)
            {
                listObjEffect.Add(collision.gameObject);
            }
        }
    }

    protected override void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.GetComponent<ItemsCoin>() != null && listObjEffect.Contains(collision.gameObject))
        {
            listObjEffect.Remove(collision.gameObject);
        }
    }

    protected override void OnTriggerStay2D(Collider2D collision)
    {
        if (GameManager.gameStatus == GameManager.GameStatus.Playing)
        {
            if (collision.GetComponent<ItemsCoin>() != null || collision.GetComponent<ItemsEnergy>() != null
                || collision.GetComponent<ItemsRecoverHp>() != null || collision.GetComponent<ItemsShield>() != null)
            {
                // An item that is also listed moves twice in one physics step.
                collision.transform.position = Vector2.MoveTowards(collision.transform.position, Singleton<PlayerManager>.instance.tfPlayer.position, speedMoveItems * Time.deltaTime);
            }
        }
    }
    #endregion
}
