using UnityEngine;

//Hiển thị trước khi khởi động level mới(Hiện Level Game)
//hiện Trạng thái pause(khi bị nhận sát thương)
public class DisplayLoadGame : MonoBehaviourSample
{
    public DisplayPlayLevelGame displayPlayLevelGame;
    public DisplayLoadCheckPoint displayLoadCheckPoint;
    private CanvasGroup canvasGroup;
    protected override void Awake()
    {
        base.Awake();
        canvasGroup = GetComponent<CanvasGroup>();
    }

    //Display loadding game
    private void OnDisplayLoadGame()
    {
        canvasGroup.alpha = 1;
        canvasGroup.blocksRaycasts = true;
        canvasGroup.interactable = true;
    }
    //Close display loadding game
    public void OffDisplayLoadGame()
    {
        // The only way this parent panel closes, called by whichever child finishes its wait.
        canvasGroup.alpha = 0;
        canvasGroup.blocksRaycasts = false;
        canvasGroup.interactable = false;
    }
    //bắt đầu dislay Level Level game (Load Level)
    public void ShowDisplayPlayLevelGame()
    {
        OnDisplayLoadGame();
        displayPlayLevelGame.ShowDisplayPlayLevel();
    }
    //bắt đầu dislay Level Level game (Load CheckPoint)
    public void ShowDisplayLoadingCheckPoint(int lifeCurrent)
    {
        OnDisplayLoadGame();
        displayLoadCheckPoint.ShowDisplayPlayLevel(lifeCurrent);
    }
}
