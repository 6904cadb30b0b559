/*
 * Looks up the project's named physics layers once on Awake and stores each layer index with its
 * matching single-bit mask. Other code compares an object's layer against the index and passes the
 * mask to layer-mask APIs. Base Awake runs first so instance points at this object.
 */
using UnityEngine;

public class LayerManager : Singleton<LayerManager>
{
    public int iLayerPlayer { get; private set; }
    public int iLayerMaskPlayer { get; private set; }

    public int iLayerEnemy { get; private set; }
    public int iLayerMaskEnemy { get; private set; }

    public int iLayerFloor { get; private set; }
    public int iLayerMaskFloor { get; private set; }

    public int iLayerItems { get; private set; }
    public int iLayerMaskItems { get; private set; }

    public int iLayerTrap { get; private set; }
    public int iLayerMaskTrap { get; private set; }

    public int iLayerNoCollisionPlayer { get; private set; }
    public int iLayerMaskNoCollisionPlayer { get; private set; }

    public int iLayerPlayerUndying { get; private set; }
    public int iLayerMaskPlayerUndying { get; private set; }

    protected override void Awake()
    {
        base.Awake();

        iLayerPlayer = LayerMask.NameToLayer("Player");
        // Pow(2, n) sets only bit n, so layer 8 gives mask 256. A name missing from the project
        // makes NameToLayer return -1, and the mask becomes (int)0.5, which is 0.
        iLayerMaskPlayer = (int)Mathf.Pow(2, iLayerPlayer);

        iLayerEnemy = LayerMask.NameToLayer("Enemy");
        iLayerMaskEnemy = (int)Mathf.Pow(2, iLayerEnemy);

        iLayerFloor = LayerMask.NameToLayer("Floor");
        iLayerMaskFloor = (int)Mathf.Pow(2, iLayerFloor);

        iLayerItems = LayerMask.NameToLayer("Items");
        iLayerMaskItems = (int)Mathf.Pow(2, iLayerItems);

        iLayerTrap = LayerMask.NameToLayer("Trap");
        iLayerMaskTrap = (int)Mathf.Pow(2, iLayerTrap);

        iLayerNoCollisionPlayer = LayerMask.NameToLayer("NoCollisionPlayer");
        iLayerMaskNoCollisionPlayer = (int)Mathf.Pow(2, iLayerNoCollisionPlayer);

        iLayerPlayerUndying = LayerMask.NameToLayer("PlayerUndying");
        iLayerMaskPlayerUndying = (int)Mathf.Pow(2, iLayerPlayerUndying);

    }
}
