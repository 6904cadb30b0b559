/*
 * Drives the loading screen. ShowLoading switches GameManager to Loading, fills the overlay with a
 * level's background and notice, and starts LoadingScene. That coroutine fades the CanvasGroup in,
 * loads the scene asynchronously while showing progress, switches the game to MenuLevel and fades
 * out again. The Loading status also acts as a lock: repeated calls do nothing until a load
 * finishes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LoadingScenesLevel : Singleton<LoadingScenesLevel>
{
    [SerializeField] private Image bGScenesLevel;               // anh background
    [Space]
    [SerializeField] private Text textRateLoading;              // ty le loading
    [SerializeField] private Image bGRateLoading;               //backgourd ty le loading
    [Space]
    [SerializeField] private Text textNotification;             // thong tin
    [SerializeField] private float speedEffect;
    [Header("Sound")]
    [SerializeField] private AudioClip aCDisplayLoading;

    private CanvasGroup canvasGroup;

    protected override void Awake()
    {
        base.Awake();

        canvasGroup = GetComponent<CanvasGroup>();

        // Starts invisible and lets clicks through to whatever lies beneath.
        canvasGroup.alpha = 0;
        canvasGroup.blocksRaycasts = false;
        canvasGroup.interactable = false;

    }
    public void ShowLoading(LevelProperty levelproperty)
    {
        ShowLoading(levelproperty.nameLevel,levelproperty.bGLoadingLevel,levelproperty.notification);
    }
   /// <param name="scenes"></param>
   /// <param name="spriteBGLoadingLevel"></param>
   /// <param name="notificationLevel"></param>
    public void ShowLoading(string scenes, Sprite spriteBGLoadingLevel, string notificationLevel)
    {
        // neu chura vao loading thi cho vao
        if (GameManager.gameStatus != GameManager.GameStatus.Loading)
        {
            // Set before the coroutine starts, so a second ShowLoading call during this load fails
            // the status check above.
            SingletonNotDeleted<GameManager>.instance.ChangeGameStatus(GameManager.GameStatus.Loading);
            canvasGroup.alpha = 0;
            canvasGroup.blocksRaycasts = true;
            canvasGroup.interactable = true;

            bGScenesLevel.sprite = spriteBGLoadingLevel;
            textRateLoading.text = "0%";
            bGRateLoading.fillAmount = 0f;
            // A null or empty notice shows a row of dots instead.
            if (string.IsNullOrEmpty(notificationLevel))
            {
                textNotification.text = "............";
            }
            else
            {
                textNotification.text = notificationLevel;
            }

            StartCoroutine(LoadingScene(scenes));

            SoundManager.instance.PlaySoundBG(aCDisplayLoading);
        }

    }
    //cooutine Scene
    IEnumerator LoadingScene(string sceneLoad)
    {
        while (canvasGroup.alpha < 1)
        {
            // Each frame adds fixedDeltaTime times speedEffect, so 0.02 × 5 = 0.1 gives a 10-frame
            // fade; speedEffect must be positive for the loop to end.
            canvasGroup.alpha += Time.fixedDeltaTime * speedEffect;

            yield return null;
        }

        // chuyen scene
        AsyncOperation async = SceneManager.LoadSceneAsync(sceneLoad, LoadSceneMode.Single);
        Debug.Log(sceneLoad);
        // If the load reports done at once, the coroutine stops here without the MenuLevel switch
        // or the fade-out.
        if (async.isDone)
        {
            Debug.Log("loi load scene");
            yield break;
        }
        while (async.isDone == false)
        {
            // progress runs from 0 to 1, so 0.45 shows as 45%.
            textRateLoading.text = ((int)(async.progress * 100)).ToString() + "%";
            bGRateLoading.fillAmount = async.progress;

            yield return null;
        }
        textRateLoading.text = "100%";


        // Every completed load switches to MenuLevel, whatever scene was loaded.
        SingletonNotDeleted<GameManager>.instance.ChangeGameStatus(GameManager.GameStatus.MenuLevel);
        bGRateLoading.fillAmount = 1;

        while (canvasGroup.alpha > 0)
        {
            canvasGroup.alpha -= Time.fixedDeltaTime * speedEffect;

            yield return null;
        }
        // The fade loop can overshoot below zero, so alpha is set to exactly 0 before input is
        // released.
        canvasGroup.alpha = 0;
        canvasGroup.blocksRaycasts = false;
        canvasGroup.interactable = false;
    }
}
