/*
 * Runs one level's flow. At Awake it orders the child checkpoints (the Start point first, then
 * Save points left to right), assigns each IObjectLoadPointSave object in the scene to the
 * checkpoint on its left and records the scene index on GameManager. Start waits for the MenuLevel
 * status before placing the player. LoadCheckPointStart and LoadCheckPoint respawn at the start or
 * at localCheckPoint, which UpdateResourceCheckPoint only advances. PlayerDie and GameFinish
 * switch to Result; PlayerDie then chooses GameOver or GameLost by the lives left, and GameFinish
 * converts score into stars, coins and an unlocked level before saving.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Linq;

public class GameLevelManager : Singleton<GameLevelManager>
{
    /// <summary>
    /// Set to numberLifeInLevel on a fresh start, raised by PlussLife and lowered by PlayerDie.
    /// </summary>
    public int lifePlayerCurrent { get; private set; }
    /// <summary>
    /// Index 0 is the Start checkpoint, followed by Save checkpoints in increasing x;
    /// LoadCheckPoint indexes into this order.
    /// </summary>
    private List<CheckPointSaveLoadData> listCheckPoint;
    /// <summary>
    /// Index of the furthest checkpoint reached, used by LoadCheckPoint.
    /// </summary>
    private int localCheckPoint;
    private int pointGame;
    [Header("Star")]
    [SerializeField] private int pointOneStar;
    [SerializeField] private int pointTwoStar;
    [Header("Reward Coin")]
    [SerializeField] private int coinRewardOneStar;
    [SerializeField] private int coinRewardTwoStar;
    [SerializeField] private int coinRewardThreeStar;
    [Header("Sound")]
    [SerializeField] private AudioClip aCBackGroundPlayGame;
    [Space]
    [SerializeField] private AudioClip acHappyCheckPoint;
    [SerializeField] private AudioClip acHappyGameFinish;
    [SerializeField] private AudioClip acHappyGameLoss;
    [SerializeField] private AudioClip acHappyGameOver;
    [SerializeField] private int numberLifeInLevel = 3;
    #region Load Check Point
    protected override void Awake()
    {
        base.Awake();
        // Sorting must come first, because the assignment step relies on index 0 being the start
        // and on increasing x.
        SortCheckPoint();
        AddObjLoadInCheckPoint();
        SingletonNotDeleted<GameManager>.instance.indexLevelLoadScene = SceneManager.GetActiveScene().buildIndex;
    }
    private void SortCheckPoint()
    {
        listCheckPoint = new List<CheckPointSaveLoadData>();
        List<CheckPointSaveLoadData> listCheckPointTMP = new List< CheckPointSaveLoadData>();
        // Children whose attribute is neither Start nor Save are ignored. Several Start points are
        // all added in hierarchy order, and only the first becomes index 0.
        foreach (CheckPointSaveLoadData item in GetComponentsInChildren<CheckPointSaveLoadData>())
        {
            if (item.attributeChecPoint == CheckPointSaveLoadData.AttributeChecPoint.Start)
            {
                listCheckPoint.Add(item);
            }
            else if (item.attributeChecPoint == CheckPointSaveLoadData.AttributeChecPoint.Save)
            {
                listCheckPointTMP.Add(item);
            }
        }
        if (listCheckPoint.Count == 0)
        {
            // Only logs. Any later listCheckPoint[0] access then throws on the empty list.
            Debug.LogError("Kiem tra chua co check Point Player Start");
        }
        for (int indexCP = 0; indexCP < listCheckPointTMP.Count; indexCP++)
        {
            // Drops Save points left of the start, so with the start at x 0 a Save point at x -5
            // is never used. The index decrement keeps the element that shifts into the freed slot
            // from being skipped.
            if (listCheckPoint[0].transform.position.x > listCheckPointTMP[indexCP].transform.position.x)
            {
                listCheckPointTMP.RemoveAt(indexCP);
                indexCP--;
            }
        }
        // Selection by smallest x: remaining points at x 30, 10 and 20 are moved out as 10, 20,
        // 30. If a tie sits right after a removed point, the shift after RemoveAt skips it, and
        // the next while pass moves it instead.
        while (listCheckPointTMP.Count > 0)
        {
            float floatPositionMin = listCheckPointTMP[0].transform.position.x;
            for (int index = 0; index < listCheckPointTMP.Count; index++)
            {
                if (listCheckPointTMP[index].transform.position.x < floatPositionMin)
                {
                    floatPositionMin = listCheckPointTMP[index].transform.position.x;
                }
            }
            for (int index = 0; index < listCheckPointTMP.Count; index++)
            {
                if (listCheckPointTMP[index].transform.position.x == floatPositionMin)
                {
                    listCheckPoint.Add(listCheckPointTMP[index]);
                    listCheckPointTMP.RemoveAt(index);
                }
            }
        }
    }
    private void AddObjLoadInCheckPoint()
    {
        int index = listCheckPoint.Count;
        // FindObjectsOfType returns only active objects by default, so inactive ones get no
        // checkpoint.
        var listObj = FindObjectsOfType<MonoBehaviour>().OfType<IObjectLoadPointSave>();
        foreach (IObjectLoadPointSave item in listObj)
        {
            if (((MonoBehaviour)item).transform.position.x < listCheckPoint[0].transform.position.x)
            {
                listCheckPoint[0].AddObjLoad(item);
                continue;
            }
            // Scans from the rightmost checkpoint down and stops at the first one to the object's
            // left. With checkpoints at x 0, 50 and 100, an enemy at x 70 goes to the one at 50.
            // An object exactly at the start's x passes neither test and is not assigned.
            for (int indexCP = index - 1; indexCP >= 0; indexCP--)
            {
                if (((MonoBehaviour)item).transform.position.x > listCheckPoint[indexCP].transform.position.x)
                {
                    listCheckPoint[indexCP].AddObjLoad(item);
                    break;
                }
            }
        }
    }
    #endregion
    #region Play Game
    protected override void Start()
    {
        // A return of 0 makes this method set MenuLevel itself; otherwise the coroutine waits for
        // another caller to set it.
        if(SingletonNotDeleted<GameManager>.instance.GetNumberLevelProperty() == 0)
        {
            Debug.LogError("Che do choi thu");
            SingletonNotDeleted<GameManager>.instance.ChangeGameStatus(GameManager.GameStatus.MenuLevel);
        }
        StartCoroutine(WaitLoadCheckPointStart());
    }
    IEnumerator WaitLoadCheckPointStart()
    {
        // Polls once per frame until the status becomes MenuLevel.
        while (GameManager.gameStatus != GameManager.GameStatus.MenuLevel)
        {
            yield return null;
        }
        lifePlayerCurrent = numberLifeInLevel;
        pointGame = 0;
        localCheckPoint = 0;
        // Unlike LoadCheckPointStart, this path does not call LoadObjectCheckPoint.
        Singleton<PlayerManager>.instance.tfPlayer.position = (Vector2)listCheckPoint[0].transform.position;
        Singleton<DisplayGameLevelManager>.instance.displayLoadGame.ShowDisplayPlayLevelGame();
        Singleton<SoundManager>.instance.PlaySoundBG(aCBackGroundPlayGame);
    }
    public void LoadCheckPointStart()
    {
        // A full restart resets lives, score and checkpoint progress before respawning.
        lifePlayerCurrent = numberLifeInLevel;
        pointGame = 0;
        localCheckPoint = 0;
        Singleton<PlayerManager>.instance.tfPlayer.position = (Vector2)listCheckPoint[0].transform.position;
        listCheckPoint[0].LoadObjectCheckPoint();
        Singleton<DisplayGameLevelManager>.instance.displayLoadGame.ShowDisplayPlayLevelGame();
        Singleton<SoundManager>.instance.PlaySoundBG(aCBackGroundPlayGame);
    }
    public void LoadCheckPoint()
    {
        // Keeps lives and score, and respawns at the furthest checkpoint reached.
        Singleton<PlayerManager>.instance.tfPlayer.position = (Vector2)listCheckPoint[localCheckPoint].transform.position;
        listCheckPoint[localCheckPoint].LoadObjectCheckPoint();
        Singleton<DisplayGameLevelManager>.instance.displayGameResult.HideDisplayGamLose();
        Singleton<DisplayGameLevelManager>.instance.displayLoadGame.ShowDisplayLoadingCheckPoint(lifePlayerCurrent);
        Singleton<SoundManager>.instance.PlaySoundBG(aCBackGroundPlayGame);
    }

    public void PlayGame()
    {
        // Switches to Playing first, which lets the per-step logic of the enemies and probes run
        // again.
        SingletonNotDeleted<GameManager>.instance.ChangeGameStatus(GameManager.GameStatus.Playing);
        Singleton<PlayerManager>.instance.PlayReset();
        Singleton<DisplayGameLevelManager>.instance.displayPropertyPlayer.OnDisplayPropertyPlayer();
        Singleton<DisplayGameLevelManager>.instance.controlPlayer.OnDisplayControlPlayer();
        Singleton<DisplayGameLevelManager>.instance.displayPropertyPlayer.ShowGold(SingletonNotDeleted<GameManager>.instance.GetGold());
        Singleton<DisplayGameLevelManager>.instance.displayPropertyPlayer.ShowLife(lifePlayerCurrent);
        Singleton<DisplayGameLevelManager>.instance.displayPropertyPlayer.ShowPoint(pointGame);
    }

    public void UpdateResourceCheckPoint(CheckPointSaveLoadData checkPoint)
    {
        // IndexOf gives -1 for a checkpoint not in the list, which is ignored. Progress never
        // moves back, so revisiting index 1 while at index 2 keeps 2.
        if (listCheckPoint.IndexOf(checkPoint) > localCheckPoint)
        {
            localCheckPoint = listCheckPoint.IndexOf(checkPoint);
        }
    }

    public void PlussLife(int number)
    {
        lifePlayerCurrent += number;
        Singleton<DisplayGameLevelManager>.instance.displayPropertyPlayer.ShowLife(lifePlayerCurrent);
    }

    public void AddPoint(int point)
    {
        pointGame += point;
        Singleton<DisplayGameLevelManager>.instance.displayPropertyPlayer.ShowPoint(pointGame);
    }

    public void PlusCoin(int gold)
    {
        SingletonNotDeleted<GameManager>.instance.PlusGold(gold);
        Singleton<DisplayGameLevelManager>.instance.displayPropertyPlayer.ShowGold(SingletonNotDeleted<GameManager>.instance.GetGold());
    }
    public void LossCoin(int gold)
    {
        SingletonNotDeleted<GameManager>.instance.LossGold(gold);
        Singleton<DisplayGameLevelManager>.instance.displayPropertyPlayer.ShowGold(SingletonNotDeleted<GameManager>.instance.GetGold());
    }

    public void PlayerDie()
    {
        SingletonNotDeleted<GameManager>.instance.ChangeGameStatus(GameManager.GameStatus.Result);
        // Starting from 3 lives, the third death leaves 0 and leads to GameOver; earlier deaths
        // lead to GameLost.
        lifePlayerCurrent--;
        Singleton<DisplayGameLevelManager>.instance.displayPropertyPlayer.ShowLife(lifePlayerCurrent);
        Singleton<DisplayGameLevelManager>.instance.displayPropertyPlayer.OffDisplayPropertyPlayer();
        Singleton<DisplayGameLevelManager>.instance.controlPlayer.OffDisplayControlPlayer();
        // The interstitial ad is requested before the lose or game-over screen is shown.
        Singleton<AdmobManager>.instance.ShowInterstitialAd();
        if (lifePlayerCurrent <= 0)
        {
            GameOver();
        }
        else
        {
            GameLost();
        }
    }

    public void GameFinish()
    {
        SingletonNotDeleted<GameManager>.instance.ChangeGameStatus(GameManager.GameStatus.Result);
        Singleton<DisplayGameLevelManager>.instance.displayPropertyPlayer.OffDisplayPropertyPlayer();
        Singleton<DisplayGameLevelManager>.instance.controlPlayer.OffDisplayControlPlayer();
        int star = 0;
        // A score below pointOneStar still earns 1 star, so a finished level never gets 0. With
        // thresholds 500 and 1000, scores of 300, 700 and 1000 earn 1, 2 and 3 stars.
        if (pointGame < pointOneStar)
        {
            star = 1;
            PlusCoin(coinRewardOneStar);
        }
        else if (pointGame < pointTwoStar)
        {
            star = 2;
            PlusCoin(coinRewardTwoStar);
        }
        else
        {
            star = 3;
            PlusCoin(coinRewardThreeStar);
        }
        // Unlocks the next build index, then records score and stars for the current one.
        SingletonNotDeleted<GameManager>.instance.UnlockNewLevelProperty(SingletonNotDeleted<GameManager>.instance.indexLevelLoadScene + 1);
        SingletonNotDeleted<GameManager>.instance.UpdateRewardLevelProperty(SingletonNotDeleted<GameManager>.instance.indexLevelLoadScene, pointGame, star);
        Singleton<DisplayGameLevelManager>.instance.displayGameResult.ShowDisplayGameFinish(pointGame, star);
        // Runs after the coin award, the unlock and the reward update, so all three are included
        // in the save.
        SingletonNotDeleted<GameManager>.instance.SaveData();
        Singleton<SoundManager>.instance.PlaySoundBG(null);
        Singleton<SoundManager>.instance.PlaySFX(acHappyGameFinish);
        Singleton<AdmobManager>.instance.ShowInterstitialAd();
    }
    public void GameLost()
    {
        // Does not change the game status; PlayerDie has already set Result and hidden the HUD.
        Singleton<DisplayGameLevelManager>.instance.displayGameResult.ShowDisplayGameLose(lifePlayerCurrent);
        Singleton<SoundManager>.instance.PlaySoundBG(null);
        Singleton<SoundManager>.instance.PlaySFX(acHappyGameLoss);
    }
    public void GameOver()
    {
        Singleton<DisplayGameLevelManager>.instance.displayPropertyPlayer.OffDisplayPropertyPlayer();
        Singleton<DisplayGameLevelManager>.instance.controlPlayer.OffDisplayControlPlayer();
        Singleton<DisplayGameLevelManager>.instance.displayGameResult.ShowDisplayGameOver();
        Singleton<SoundManager>.instance.PlaySoundBG(null);
        Singleton<SoundManager>.instance.PlaySFX(acHappyGameOver);
    }

    public void ContinueGamingAtGameOver()
    {

    }
    #endregion
}
