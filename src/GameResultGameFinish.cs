/*
 * Level-finish result panel. ShowDisplayGameFinish fades it in, shows Next Level only when the
 * next level is not locked, shows current gold, lights as many of three stars as the star count
 * and starts a count-up of the point text from 0 to the score. FixedUpdate advances that count
 * only while the game status is Result, so it freezes in any other status. Buttons load the main
 * menu, reload this level or load the next one.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameResultGameFinish : MonoBehaviourSample
{
    //PLayerPoint
    [Space]
    [SerializeField]
    private Text textPoint;
    //PlayerCoin
    [SerializeField]
    private Text textCoin;
    //PlayerStar
    [Space]
    [SerializeField]
    private Image imageStar_1;
    [SerializeField]
    private Image imageStar_2;
    [SerializeField]
    private Image imageStar_3;
    //Image
    [Space]
    [SerializeField]
    private Sprite spriteStarLight;
    [SerializeField]
    private Sprite spriteStarDask;
    //Button Next Level
    [Space]
    [SerializeField]
    private GameObject objButtonNextLevel;
    /// <summary>
    /// True from ShowDisplayGameFinish until the count reaches the score.
    /// </summary>
    private bool isEffect;
    private float pointCurrent;
    private float pointMax;

    [SerializeField]
    private float speedEffect = 5f;

    CanvasGroup canvasGroup;
    protected override void Awake()
    {
        canvasGroup = GetComponent<CanvasGroup>();
        OffDisplayGameFinish();
    }
    protected override void FixedUpdate()
    {
        if (isEffect)
        {
            if (GameManager.gameStatus == GameManager.GameStatus.Result)
            {
                // Example: speed 5 and a 0.02 s step add 10 per step; a score of 1234 takes 124
                // steps, the last reaching 1240, which the check below replaces with 1234.
                pointCurrent += Time.fixedDeltaTime * speedEffect * 100;
                textPoint.text = ((int)pointCurrent).ToString();
                if (pointCurrent >= pointMax)
                {
                    textPoint.text = ((int)pointMax).ToString();
                    isEffect = false;
                }
            }

        }

    }
    public void ShowDisplayGameFinish(int point, int star)
    {
        OnDisplayGameFinish();
        // Set again at once by the lock test below, which decides the final state.
        objButtonNextLevel.SetActive(true);
        // A true result for the next index hides Next Level, e.g. finishing level 4 tests level 5.
        if (SingletonNotDeleted<GameManager>.instance.CheckLockLevelProperty(SingletonNotDeleted<GameManager>.instance.indexLevelLoadScene+1))
        {
            objButtonNextLevel.SetActive(false);
        }
        else
        {
            objButtonNextLevel.SetActive(true);
        }

        textPoint.text = "0";
        isEffect = true;
        textCoin.text = SingletonNotDeleted<GameManager>.instance.GetGold().ToString();
        pointMax = point;
        pointCurrent = 0;
        // A star count outside 0 to 3 matches no case and leaves the sprites from the previous
        // show.
        switch (star)
        {
            case 0:
                imageStar_1.sprite = spriteStarDask;
                imageStar_2.sprite = spriteStarDask;
                imageStar_3.sprite = spriteStarDask;
                break;
            case 1:
                imageStar_1.sprite = spriteStarLight;
                imageStar_2.sprite = spriteStarDask;
                imageStar_3.sprite = spriteStarDask;
                break;
            case 2:
                imageStar_1.sprite = spriteStarLight;
                imageStar_2.sprite = spriteStarLight;
                imageStar_3.sprite = spriteStarDask;
                break;
            case 3:
                imageStar_1.sprite = spriteStarLight;
                imageStar_2.sprite = spriteStarLight;
                imageStar_3.sprite = spriteStarLight;
                break;
        }
    }
    public void HideDisplayGameFinish()
    {
        OffDisplayGameFinish();
    }
    private void OnDisplayGameFinish()
    {
        canvasGroup.alpha = 1;
        canvasGroup.blocksRaycasts = true;
        canvasGroup.interactable = true;
    }
    private void OffDisplayGameFinish()
    {
        canvasGroup.alpha = 0;
        canvasGroup.blocksRaycasts = false;
        canvasGroup.interactable = false;
    }
    public void EventButtonHome()
    {
        SingletonNotDeleted<GameManager>.instance.LoadingMainMenu();
    }
    //Sự kiện cho nút Reset Level
    public void EventButtonResetLevel()
    {
        SingletonNotDeleted<GameManager>.instance.LoadingNewLevel(SingletonNotDeleted<GameManager>.instance.indexLevelLoadScene);

    }
    //Sự kiện cho nút Next Level
    public void EventButtonNextLevel()
    {
        // Loads the next index without testing the lock; the button's visibility is the only gate.
        SingletonNotDeleted<GameManager>.instance.LoadingNewLevel(SingletonNotDeleted<GameManager>.instance.indexLevelLoadScene + 1);
    }
}
