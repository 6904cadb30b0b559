using System.Collections.Generic;
using UnityEngine;

public class CheckPointObjectActivitedEnemy : MonoBehaviour, IObjectLoadPointSave {
    #region[Propeties]
    [SerializeField]
    private List<GameObject> listObjectActivited;
    #endregion

    /// <summary>
    /// In Awake, before any Start runs, each listed object learns it waits on a checkpoint,
    /// holding it until triggered.
    /// </summary>
    private void Awake() {
        foreach (GameObject obj in listObjectActivited) {
            if (obj != null) {
                // Null entries and objects without the interface are skipped.
                if (obj.GetComponentInChildren<IObjectActivited>() != null) {
                    obj.GetComponentInChildren<IObjectActivited>().NotificationPointAcitivited();
                }
            }
        }
    }

    public void ResetObject() {
        gameObject.SetActive(true);
    }

    private void OnTriggerEnter2D(Collider2D collision) {
        // Ignored while paused, so overlays cannot trigger it.
        if (GameManager.gameStatus == GameManager.GameStatus.Playing) {
            if (collision.gameObject.layer == LayerManager.instance.iLayerPlayer) {
                foreach (GameObject obj in listObjectActivited) {
                    if (obj != null) {
                        if (obj.GetComponentInChildren<IObjectActivited>() != null) {
                            obj.GetComponentInChildren<IObjectActivited>().ObjectActivited();
                        }
                    }
                }

                // Disabled after the first pass so the wake-up fires once; ResetObject turns it
                // back on.
                this.gameObject.SetActive(false);
            }
        }
    }
}
