using UnityEngine;

//Hiển thị result của (game win, game lose, game over)
public class DisplayGameResult : MonoBehaviourSample
{
    private GameResultGameLose gameLose; //quan ly ui khi player bi mat mau
    private GameResultGameFinish gameFinish; //quan ly ui khi player Finish game
    private GameResultGameOver gameOver; //quan ly ui khi player chet
    private CanvasGroup canvasGroup;
    protected override void Awake()
    {
        canvasGroup = GetComponent<CanvasGroup>();
        // Each result panel is found among the children, so all three must exist below this
        // object.
        gameLose = GetComponentInChildren<GameResultGameLose>();
        gameOver = GetComponentInChildren<GameResultGameOver>();
        gameFinish = GetComponentInChildren<GameResultGameFinish>();
        OffDisplayGameResult();
    }
    //hiển thị Display Game Result
    private void OnDisplayGameResult()
    {
        canvasGroup.alpha = 1;
        canvasGroup.blocksRaycasts = true;
        canvasGroup.interactable = true;
        Singleton<AdmobManager>.instance.ShowBanner();
    }
    //Ẩn Display Game Result
    private void OffDisplayGameResult()
    {
        canvasGroup.alpha = 0;
        canvasGroup.blocksRaycasts = false;
        canvasGroup.interactable = false;
        Singleton<AdmobManager>.instance.HideBanner();
    }
    //Hiển thị Display Game Finish
    public void ShowDisplayGameFinish(int point,int star)
    {
        // Parent is shown first, then the child, so the child's buttons are not blocked by the
        // parent's group.
        OnDisplayGameResult();
        gameFinish.ShowDisplayGameFinish(point,star);
    }
    //Ẩn Display Game Finish
    public void HideDisplayGameFinish()
    {
        OffDisplayGameResult();
        gameFinish.HideDisplayGameFinish();
    }
    //Hiển thị Display Game Lose
    public void ShowDisplayGameLose(int life)
    {
        OnDisplayGameResult();
        gameLose.ShowDisplayGameLose(life);
    }
    //ẩn Display Game Lose
    public void HideDisplayGamLose()
    {
        OffDisplayGameResult();
        gameLose.HideDisplayGameLose();
    }
    //Hiển thị Display Game Over
    public void ShowDisplayGameOver()
    {
        OnDisplayGameResult();
        gameOver.ShowDisplayGameOver();
    }
    //ẩn Display Game Over
    public void HideDisplayGamOver()
    {
        OffDisplayGameResult();
        gameOver.HideDisplayGameOver();
    }
}
