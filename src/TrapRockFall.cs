/*
 * A rock-fall trap that collects its ElementRockFall pieces from under tfElementRock at Start.
 * When its checkpoint activates it, it forwards the activation to each piece and plays one sound.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// trap da roi xuong
/// </summary>
public class TrapRockFall : TrapManager
{
    [SerializeField]
    private Transform tfElementRock;        //chua cac phan tu cua da roi

    [Header("Sound")]
    [SerializeField]
    private AudioClip aCTrapRockFall;              //am thanh trap

    private List<ElementRockFall> listElementRockFall = new List<ElementRockFall>();

    protected override void Start()
    {
        base.Start();

        // GetComponentsInChildren skips inactive children by default, so only pieces active at
        // Start are collected.
        foreach (ElementRockFall item in tfElementRock.GetComponentsInChildren<ElementRockFall>())
        {
            listElementRockFall.Add(item);
        }
    }

    public override void NotificationPointAcitivited()
    {
        base.NotificationPointAcitivited();
    }

    /// <summary>
    /// kich hoat
    /// </summary>
    public override void ObjectActivited()
    {
        base.ObjectActivited();
        foreach (ElementRockFall item in listElementRockFall)
        {
            // Each piece starts its own drop and animation.
            item.ObjectActivited();
        }
        Singleton<SoundManager>.instance.PlaySFX(aCTrapRockFall);
    }

    public override void ResetObject()
    {
        base.ResetObject();
    }
}
