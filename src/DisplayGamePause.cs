using UnityEngine;
using UnityEngine.UI;

//Xử lý Display Game Pause (Tạm dừng game)
public class DisplayGamePause : MonoBehaviourSample
{
    /// <summary>
    /// Pause menu with sound toggles; it also changes game status and the ad banner.
    /// </summary>
    [Header("Image Sound BG")]
    [SerializeField]
    private Image imageButtonSoundBG;
    [SerializeField]
    private Sprite spriteOnSoundBG;
    [SerializeField]
    private Sprite spriteOffSoundBG;

    [Header("Image Sound FX")]
    [SerializeField]
    private Image imageButtonSoundFX;
    [SerializeField]
    private Sprite spriteOnSoundFX;
    [SerializeField]
    private Sprite spriteOffSoundFX;

    private CanvasGroup canvasGroup;
    protected override void Awake()
    {
        canvasGroup = GetComponent<CanvasGroup>();
        // Also hides the banner, so AdmobManager must exist before this Awake runs.
        OffDisplayGamePause();
    }
    //Hiển thị thanh Pause
    private void OnDisplayGamePause()
    {
        canvasGroup.alpha = 1;
        canvasGroup.blocksRaycasts = true;
        canvasGroup.interactable = true;
        // Icons are refreshed on every show because sound settings may have changed elsewhere.
        UpdateImageSoundBG();
        UpdateImageSoundFX();
        Singleton<AdmobManager>.instance.ShowBanner();
    }
    //Không hiển thị thanh pause
    private void OffDisplayGamePause()
    {
        canvasGroup.alpha = 0;
        canvasGroup.blocksRaycasts = false;
        canvasGroup.interactable = false;
        Singleton<AdmobManager>.instance.HideBanner();
    }
    //update image to match display
    private void UpdateImageSoundBG()
    {
        if (Singleton<SoundManager>.instance.GetSoundBG())
        {
            imageButtonSoundBG.sprite = spriteOnSoundBG;
        }
        else
        {
            imageButtonSoundBG.sprite = spriteOffSoundBG;
        }
    }
    //update image to match display
    private void UpdateImageSoundFX()
    {
        if (Singleton<SoundManager>.instance.GetSoundFX())
        {
            imageButtonSoundFX.sprite = spriteOnSoundFX;
        }
        else
        {
            imageButtonSoundFX.sprite = spriteOffSoundFX;
        }
    }
    //Tạm dừng game
    public void GamePause()
    {
        // The status changes before the panel shows, so gameplay stops before the menu takes
        // input.
        SingletonNotDeleted<GameManager>.instance.ChangeGameStatus(GameManager.GameStatus.Pause);
        OnDisplayGamePause();
    }
    //Sự kiện cho nút Home
    public void EventButtonHome()
    {
        // Hidden first so the banner is removed before the scene changes.
        OffDisplayGamePause();
        SingletonNotDeleted<GameManager>.instance.LoadingMainMenu();
    }
    //Sự kiện cho nút Play
    public void EventButtonPlay()
    {
        OffDisplayGamePause();
        SingletonNotDeleted<GameManager>.instance.ChangeGameStatus(GameManager.GameStatus.Playing);
    }
    //Sự kiện cho nút Reset Level
    public void EventButtonResetLevel()
    {
        OffDisplayGamePause();
        // Reloads the level currently loaded from its start, not from the last checkpoint.
        SingletonNotDeleted<GameManager>.instance.LoadingNewLevel(SingletonNotDeleted<GameManager>.instance.indexLevelLoadScene);
    }
    //Sự kiện cho nút Setting sound Background
    public void EventButtonSoundBG()
    {
        // Flips the stored setting and then syncs the icon; the icon always follows SoundManager.
        Singleton<SoundManager>.instance.SetSoundBG(!Singleton<SoundManager>.instance.GetSoundBG());
        UpdateImageSoundBG();
    }
    //Sự kiện cho nút Setting sound Effect
    public void EventButtonSoundFX()
    {
        Singleton<SoundManager>.instance.SetSoundFX(!Singleton<SoundManager>.instance.GetSoundFX());
        UpdateImageSoundFX();
    }
}
