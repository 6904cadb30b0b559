/*
 * Shows a tutorial panel when the player's layer enters this trigger during play while the player
 * is alive, then disables the trigger. With a non-empty ID, a PlayerPrefs flag set to 1 keeps the
 * trigger disabled on later loads, so the panel appears only once; with an empty ID the trigger is
 * enabled again on each load.
 */
using UnityEngine;

public class CheckPointShowTutorial : MonoBehaviourSample
{
    [SerializeField]
    private DisplayTutorial tutorialShow;
    [Header("Co 1 cai ten chi xuat hien 1 lan, ko co ten thi xuat hien lien tuc")]
    [SerializeField]
    private string nameIDTutorial;
    private BoxCollider2D boxCollider;
    protected override void Awake()
    {
        base.Awake();
        boxCollider = GetComponent<BoxCollider2D>();
        // With no ID the trigger stays enabled at load.
        if (string.IsNullOrEmpty(nameIDTutorial))
        {
        }
        else
        {
            // The ID is marked as seen when its panel is shown, not on load.
            if (PlayerPrefs.GetInt(nameIDTutorial, 0) == 1)
            {
                boxCollider.enabled = false;
            }
        }
    }
    protected override void OnTriggerEnter2D(Collider2D collision)
    {
        if (GameManager.gameStatus == GameManager.GameStatus.Playing && Singleton<PlayerManager>.instance.playerState != PlayerManager.PlayerState.Died)
        {
            if (collision.gameObject.layer == Singleton<LayerManager>.instance.iLayerPlayer)
            {
                if (tutorialShow != null)
                {
                    Singleton<DisplayGameLevelManager>.instance.displayTutorialManager.ShowDisplayTutorial(tutorialShow);
                    if (!string.IsNullOrEmpty(nameIDTutorial))
                    {
                        PlayerPrefs.SetInt(nameIDTutorial, 1);
                    }
                }
                // Disabled even when no panel is assigned, so it fires at most once per load.
                boxCollider.enabled = false;
            }
        }
    }
}
