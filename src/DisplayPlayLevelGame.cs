/*
 * Shows the level banner before a level starts and starts play when hidden. ShowDisplayPlayLevel
 * fades it in and sets the animator's isEffect flag; HideDisplayLevelGame starts the level, closes
 * the loading overlay and fades the banner out. The group never blocks raycasts or takes input, so
 * touches pass through it.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(CanvasGroup))]
//Setup cho UI PlayerLevel
public class DisplayPlayLevelGame : MonoBehaviourSample
{
    private CanvasGroup canvasGroup;
    private Animator animator;
    [SerializeField]
    private Text textLevel;
    protected override void Awake()
    {
        base.Awake();
        canvasGroup = GetComponent<CanvasGroup>();
        canvasGroup.blocksRaycasts = false;
        canvasGroup.interactable = false;
        animator = GetComponent<Animator>();
        OffDisplayPlayLevelGame();
    }
    //Hiển thị PlayerLevel
    public void ShowDisplayPlayLevel()
    {
        OnDisplayPlayLevelGame();
        // The number is the scene index of the level, e.g. index 3 shows "LEVEL 3".
        textLevel.text = "LEVEL " + SingletonNotDeleted<GameManager>.instance.indexLevelLoadScene.ToString();
        animator.SetBool("isEffect", true);
    }
    //Level được bắt đầu
    public void HideDisplayLevelGame()
    {
        Singleton<GameLevelManager>.instance.PlayGame();
        Singleton<DisplayGameLevelManager>.instance.displayLoadGame.OffDisplayLoadGame();
        OffDisplayPlayLevelGame();
    }
    //Display Loading Game
    private void OnDisplayPlayLevelGame()
    {
        canvasGroup.alpha = 1;
    }
    //Close Display Loading Game
    private void OffDisplayPlayLevelGame()
    {
        canvasGroup.alpha = 0;
    }
}
