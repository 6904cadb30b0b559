/*
 * Game-over result panel. Showing it fades it in, sets the point text to "0" and shows Next Level
 * only when the next level is not locked, so an unlocked later level can still be reached from
 * here. Buttons load the next level, the main menu or this level again through GameManager; none
 * hides the panel itself.
 */
using UnityEngine;
using UnityEngine.UI;

//class UI Display Game Over, xử lý các bước sau khi Game Over
public class GameResultGameOver : MonoBehaviourSample
{
    [SerializeField]
    private Text textPoint;
    [SerializeField]
    private GameObject objButtonNextLevel;
    private CanvasGroup canvasGroup;
    protected override void Awake()
    {
        canvasGroup = GetComponent<CanvasGroup>();
        OffDisplayGameOver();
    }
    public void ShowDisplayGameOver()
    {
        OnDisplayGameOver();
        // Always "0"; no score is passed to this panel.
        textPoint.text = "0";
        // Same lock test as the finish panel: a true result for index + 1 hides Next Level.
        if (SingletonNotDeleted<GameManager>.instance.CheckLockLevelProperty(SingletonNotDeleted<GameManager>.instance.indexLevelLoadScene + 1))
        {
            objButtonNextLevel.SetActive(false);
        }
        else
        {
            objButtonNextLevel.SetActive(true);
        }
    }
    public void HideDisplayGameOver()
    {
        OffDisplayGameOver();
    }
    private void OnDisplayGameOver()
    {
        canvasGroup.alpha = 1;
        canvasGroup.blocksRaycasts = true;
        canvasGroup.interactable = true;
    }
    private void OffDisplayGameOver()
    {
        canvasGroup.alpha = 0;
        canvasGroup.blocksRaycasts = false;
        canvasGroup.interactable = false;
    }
    //Sự kiện cho nút Next Level
    public void EventButtonNextLevel()
    {
        // No lock test here; visibility set in ShowDisplayGameOver is the only gate.
        SingletonNotDeleted<GameManager>.instance.LoadingNewLevel(SingletonNotDeleted<GameManager>.instance.indexLevelLoadScene + 1);

    }
    //Sự kiện cho nút Home
    public void EventButtonHome()
    {
        SingletonNotDeleted<GameManager>.instance.LoadingMainMenu();
    }
    //Sự kiện cho nút Reset Level
    public void EventButtonResetLevel()
    {
        // Reloads the current scene index, restarting the level from its beginning.
        SingletonNotDeleted<GameManager>.instance.LoadingNewLevel(SingletonNotDeleted<GameManager>.instance.indexLevelLoadScene);

    }
}
