using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(CanvasGroup))]
//Setup cho UI PlayerLevel
public class DisplayLoadCheckPoint : MonoBehaviourSample
{
    [SerializeField]
    private Text textLife;
    private CanvasGroup canvasGroup;
    protected override void Awake()
    {
        base.Awake();
        canvasGroup = GetComponent<CanvasGroup>();
        // The overlay never takes input; only its alpha changes.
        canvasGroup.blocksRaycasts = false;
        canvasGroup.interactable = false;
        OffDisplayLoadCheckPoint();
    }
    //Hiển thị PlayerLevel
    public void ShowDisplayPlayLevel(int lifeCurrent)
    {
        OnDisplayLoadCheckPoint();
        // Text is set after the panel is shown; both happen in the same frame.
        textLife.text = "X " + lifeCurrent.ToString();
        // Play resumes after one second; PlayGame hides the overlay again.
        StartCoroutine(WaitPlayGame(1));

    }
    private System.Collections.IEnumerator WaitPlayGame(float timeWait)
    {
        yield return new WaitForSeconds(timeWait);
        PlayGame();
    }
    //Level được bắt đầu
    public void PlayGame()
    {
        Singleton<GameLevelManager>.instance.PlayGame();
        Singleton<DisplayGameLevelManager>.instance.displayLoadGame.OffDisplayLoadGame();
        OffDisplayLoadCheckPoint();
    }
    //Display Loading Game
    private void OnDisplayLoadCheckPoint()
    {
        canvasGroup.alpha = 1;
    }
    //Close Display Loading Game
    private void OffDisplayLoadCheckPoint()
    {
        canvasGroup.alpha = 0;
    }
}
