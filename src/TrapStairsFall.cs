/*
 * Stairs whose child rigidbodies are held kinematic until StartStairsFall. After that, FixedUpdate
 * releases the first remaining step to dynamic physics every timeStairFall seconds, with a break
 * sound. One interval after the last step it starts OffStair, which hides all steps 3 seconds
 * later. ResetObject puts every step back kinematic at its stored pose so the fall can run again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// trap bac thang roi
/// </summary>
public class TrapStairsFall : MonoBehaviourSample, IObjectLoadPointSave
{
    [SerializeField]
    [Range(0, 5.0f)]
    private float timeStairFall;
    [SerializeField]
    private BoxCollider2D boxPointtCheck;
    [Header("Sound")]
    [SerializeField]
    private AudioClip breakSound;
    private List<Rigidbody2D> listStairs;
    private float timeCurrent;
    private bool isStart;
    private List<Transform> listTFStairs;
    private List<Vector3> listLocalEntry;
    private List<Quaternion> listRotationEntry;

    private void Start()
    {
        isStart = false;
        timeCurrent = 0;
        listStairs = new List<Rigidbody2D>();
        listTFStairs = new List<Transform>();
        listLocalEntry = new List<Vector3>();
        listRotationEntry = new List<Quaternion>();

        foreach (Rigidbody2D item in GetComponentsInChildren<Rigidbody2D>())
        {
            listStairs.Add(item);
            item.bodyType = RigidbodyType2D.Kinematic;
            listTFStairs.Add(item.transform);
            // The world position and the local rotation are stored, and ResetObject writes back
            // the same pair.
            listLocalEntry.Add(item.transform.position);
            listRotationEntry.Add(item.transform.localRotation);
        }
    }

    private void FixedUpdate()
    {
        if (GameManager.gameStatus == GameManager.GameStatus.Playing)
        {
            if (isStart)
            {
                timeCurrent += Time.fixedDeltaTime;
                // For example, with timeStairFall 0.5 and four steps, steps drop at about 0.5, 1,
                // 1.5 and 2 seconds; at 2.5 the empty list starts the hide, which happens about 3
                // seconds later.
                if (timeCurrent >= timeStairFall)
                {
                    if (listStairs.Count > 0)
                    {
                        Singleton<SoundManager>.instance.PlaySFX(breakSound);
                        // Steps drop in the order GetComponentsInChildren returned them, and
                        // removal keeps the next one at index 0.
                        listStairs[0].bodyType = RigidbodyType2D.Dynamic;
                        listStairs.RemoveAt(0);
                        timeCurrent = 0;
                    }
                    else
                    {
                        isStart = false;
                        StartCoroutine(OffStair());
                    }
                }
            }
        }
    }
    /// <summary>
    /// tat obj
    /// </summary>
    private IEnumerator OffStair()
    {
        yield return new WaitForSeconds(3);
        for (int i = 0; i < listTFStairs.Count; i++)
        {
            listTFStairs[i].gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// bat dau roi
    /// </summary>
    public void StartStairsFall()
    {
        isStart = true;
    }

    /// <summary>
    /// reset bac thang
    /// </summary>
    public void ResetObject()
    {
        // The list of steps is rebuilt so the fall sequence can run again from the first step, once
        // the trigger starts it; a fall or a pending hide from before the respawn is dropped.
        isStart = false;
        timeCurrent = 0;
        StopAllCoroutines();
        // Re-enabling the trigger box lets the fall be started again.
        boxPointtCheck.enabled = true;
        listStairs.Clear();
        for (int i = 0; i < listTFStairs.Count; i++)
        {
            listTFStairs[i].gameObject.SetActive(true);
            listTFStairs[i].GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
            // Clearing the velocity keeps a returned step from carrying its old fall speed.
            listTFStairs[i].GetComponent<Rigidbody2D>().velocity = Vector2.zero;
            listStairs.Add(listTFStairs[i].GetComponent<Rigidbody2D>());
            listTFStairs[i].position = listLocalEntry[i];
            listTFStairs[i].localRotation = listRotationEntry[i];
        }
    }
}
