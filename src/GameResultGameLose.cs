/*
 * Panel shown when the player loses a life but can continue. It first shows the life count before
 * the loss, then after half a second the remaining count. Its buttons go to the main menu, reload
 * the level or resume from the last checkpoint through GameLevelManager.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

//Game Result lose hiển thị trên thanh điểm số khi nhận sát thương
public class GameResultGameLose : MonoBehaviourSample
{
    [SerializeField]
    private Text textLife;
    private int life;
    CanvasGroup canvasGroup;
    protected override void Awake()
    {
        canvasGroup = GetComponent<CanvasGroup>();
        OffDisplayGameLose();
    }
    public void ShowDisplayGameLose(int life)
    {
        OnDisplayGameLose();
        // Example: life 2 shows "X 3", then "X 2" half a second later.
        textLife.text = "X " + (life + 1).ToString();
        StartCoroutine(ShowLifeCurret(life));
    }
    IEnumerator ShowLifeCurret(int life)
    {
        // WaitForSeconds runs on scaled time, so with a time scale of 0 the old count stays shown.
        yield return new WaitForSeconds(0.5f);
        textLife.text = " X " + life.ToString();
    }
    public void HideDisplayGameLose()
    {
        OffDisplayGameLose();
    }
    private void OnDisplayGameLose()
    {
        canvasGroup.alpha = 1;
        canvasGroup.blocksRaycasts = true;
        canvasGroup.interactable = true;
    }
    private void OffDisplayGameLose()
    {
        canvasGroup.alpha = 0;
        canvasGroup.blocksRaycasts = false;
        canvasGroup.interactable = false;
    }
    public void EventButtonHome()
    {
        SingletonNotDeleted<GameManager>.instance.LoadingMainMenu();
    }
    public void EventButtonResetLevel()
    {
        SingletonNotDeleted<GameManager>.instance.LoadingNewLevel(SingletonNotDeleted<GameManager>.instance.indexLevelLoadScene);
    }
    public void EventButtonPlay()
    {
        Singleton<GameLevelManager>.instance.LoadCheckPoint();
    }
}
