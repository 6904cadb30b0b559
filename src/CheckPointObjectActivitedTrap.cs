using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// diem kich hoat cac quai vat khi player di qua
/// </summary>
public class CheckPointObjectActivitedTrap : MonoBehaviour, IObjectLoadPointSave
{
    [SerializeField]
    private List<GameObject> listObjectActivited;  //danh sach cac vat the duoc kich hoat theo player

    /// <summary>
    /// Traps are told in Awake, before any Start runs, that a checkpoint owns them, so they can
    /// wait for ObjectActivited instead of running on their own.
    /// </summary>
    private void Awake()
    {
        foreach (var item in listObjectActivited)
        {
            if (item != null && item.GetComponentInChildren<IObjectActivited>() != null)
            {
                item.GetComponentInChildren<IObjectActivited>().NotificationPointAcitivited();
            }
        }
    }

    public void ResetObject()
    {
        gameObject.SetActive(true);
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (GameManager.gameStatus == GameManager.GameStatus.Playing)
        {
            if (collision.gameObject.layer == Singleton<LayerManager>.instance.iLayerPlayer)
            {
                foreach (var item in listObjectActivited)
                {
                    if (item != null && item.GetComponentInChildren<IObjectActivited>() != null)
                    {
                        // The checkpoint fires once and then turns itself off; ResetObject turns
                        // it back on.
                        item.GetComponentInChildren<IObjectActivited>().ObjectActivited();
                    }
                }
                gameObject.SetActive(false);
            }
        }
    }
}
