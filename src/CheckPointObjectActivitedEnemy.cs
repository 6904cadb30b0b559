using System.Collections.Generic;
using UnityEngine;

public class CheckPointObjectActivitedEnemy : MonoBehaviour {
    #region[Propeties]
    [SerializeField]
    private List<GameObject> listObjectActivited;
    #endregion

    /// <summary>
    /// At start each listed object learns it waits on a checkpoint, holding it until triggered.
    /// </summary>
    private void Start() {
        foreach (GameObject obj in listObjectActivited) {
            if (obj != null) {
                // Null entries and objects without the interface are skipped.
                if (obj.GetComponentInChildren<IObjectActivited>() != null) {
                    obj.GetComponentInChildren<IObjectActivited>().NotificationPointAcitivited();
                }
            }
        }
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

                // Disabled after the first pass so the wake-up fires once.
                this.gameObject.SetActive(false);
            }
        }
    }
}
