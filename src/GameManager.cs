using UnityEngine;
using System;
using System.IO;
using System.Xml.Serialization;
using System.Collections.Generic;

/// <summary>
/// Persistent manager for save data, level list and game status; survives scene loads and removes
/// later copies.
/// </summary>
public class GameManager : SingletonNotDeleted<GameManager>
{
    public  enum GameStatus
    {
        MenuGame,
        Loading,
        MenuLevel,
        Option,
        Tutorial,
        Storyline,
        Playing,
        Result,
        Pause,
    };

    //save data
    public int indexLevelLoadScene;
    private string fileDatapath;            //duong dan luu file save data
    [SerializeField] private int numberGoldNewData = 10;               //so vang o lan dau khoi tao
    private GameData gameData;

    private List<LevelProperty> listLevelProperty = new List<LevelProperty>();
    private StateStuff.StateMachine<GameManager> stateMachine;
    /// <summary>
    /// Static so UI and traps can read the current status without a reference to the instance.
    /// </summary>
    public static GameStatus gameStatus { get; private set; }

    protected override void Awake()
    {
        base.Awake();

        // creat new data
        gameData = new GameData();

        // fileDatapath
        fileDatapath = Path.Combine(Application.persistentDataPath, "DataGame.txt");

        // load data ne ko co thi tao data
        if (!LoadData())
        {
            // On a missing, edited or unreadable save, level 1 starts open with 0 points and 0
            // stars, plus the starting gold.
            gameData.data.Add(new GameData.LevelGame(0, 0));
            gameData.gold = numberGoldNewData;
        }

        indexLevelLoadScene = 0;

        stateMachine = new StateStuff.StateMachine<GameManager>(this);

    }



    /// <summary>
    /// levelUnlock is 1-based; a level past the end of listLevelProperty is ignored.
    /// </summary>
    public void UnlockNewLevelProperty(int levelUnlock)
    {
        if (levelUnlock <= listLevelProperty.Count)
        {
            if (listLevelProperty[levelUnlock-1].GetLock())
            {
                listLevelProperty[levelUnlock - 1].UnlockLevel();

                //add in data
                AddLevelInGameData(levelUnlock);
            }
        }
    }
    /// <summary>
    /// level is 1-based and must not exceed listLevelProperty.Count. Stars and points are copied to
    /// save data even for a locked level, and gameData.data must already hold an entry for it.
    /// </summary>
    public void UpdateRewardLevelProperty(int level,int point,int star)
    {
        // level co mo khoa
        if (!listLevelProperty[level - 1].GetLock())
        {
            listLevelProperty[level - 1].UpdateReward(point, star);
        }

        UpdateStarInGameData(level, listLevelProperty[level - 1].GetStar());

        UpdatePointInGameData(level, listLevelProperty[level - 1].GetPoint());
    }
    /// <summary>
    /// add LevelProperty theo thu tu tu 1 sau khi load du lieu tu file save data
    /// </summary>
    public void AddLevelPropertyAtStartGame(int level,LevelProperty _levelProperty)
    {
        int point = 0;
        int star = 0;
        bool _isLock = true;
       
      // A level is open exactly when save data holds an entry for it. For example, 3 saved entries
      // leave levels 1 to 3 open and the rest locked.
      if (level <= gameData.data.Count)
        {
            point = gameData.data[level - 1].point;
            star = gameData.data[level - 1].star;

            _isLock = false;
        }

        LevelProperty levelProperty = new LevelProperty(_levelProperty.nameLevel, _levelProperty.notification, _levelProperty.bGLoadingLevel, _isLock, point, star);


       listLevelProperty.Add(levelProperty);
    }
    /// <summary>
    /// lay sao cua level
    /// </summary>
    public int GetStarLevelProperty(int level)
    {
        // Levels past the end of the list report 0 stars instead of throwing; level 0 or less
        // still throws.
        if (level <= listLevelProperty.Count)
        {
            return listLevelProperty[level - 1].GetStar();
        }
        else
            return 0;
    }
    /// <summary>
    /// kiem tra co bi khoa ko
    /// </summary>
    public bool CheckLockLevelProperty(int level)
    {
        if(level <= listLevelProperty.Count)
        {
           return listLevelProperty[level - 1].GetLock();
        }
        // Unknown levels count as locked, so menus do not offer them.
        return true;               // lock =  true
    }
    /// <summary>
    ///  get LevelProperty theo so level
    /// </summary>
    /// <returns></returns>
    public LevelProperty GetLevelProperty(int level)
    {
            // No range check; a level outside 1 to Count throws.
            return listLevelProperty[level - 1];
    }
    /// <summary>
    /// get so luong level property
    /// </summary>
    /// <returns></returns>
    public int GetNumberLevelProperty()
    {
        return listLevelProperty.Count;
    }
    public void LoadingMainMenu()
    {
        // The scene named "Main Menu" is loaded with no background, and the text "Menu" is shown.
        LoadingScenesLevel.instance.ShowLoading("Main Menu", null, "Menu");

    }
    public void LoadingNewLevel(int level)
    {
        LoadingScenesLevel.instance.ShowLoading(listLevelProperty[level-1]);
    }
    public void LoadingNewLevel(LevelProperty levelProperty)
    {       
        LoadingScenesLevel.instance.ShowLoading(levelProperty);
    }

    /// <summary>
    /// Change game status
    /// </summary>
    /// <param name="gameState"></param>
    public void ChangeGameStatus(GameStatus gameState)
    {
        gameStatus = gameState;

        switch (gameState)
        {
            //state MenuGame
            case GameStatus.MenuGame:
                stateMachine.ChangeState(GameStateMenuGame.instance);
                break;
            //state Loading
            case GameStatus.Loading:
                stateMachine.ChangeState(GameStateLoading.instance);
                break;
            //state MenuLevel
            case GameStatus.MenuLevel:
                stateMachine.ChangeState(GameStateMenuLevel.instance);
                break;
            //state Option
            case GameStatus.Option:
                stateMachine.ChangeState(GameStateOption.instance);
                break;
            //state Tutorial
            case GameStatus.Tutorial:
                stateMachine.ChangeState(GameStateTutorial.instance);
                break;
            //state Storyline
            case GameStatus.Storyline:
                stateMachine.ChangeState(GameStateStoryline.instance);
                break;
            //state Playing
            case GameStatus.Playing:

                stateMachine.ChangeState(GameStatePlaying.instance);
                break;
            //state Result
            case GameStatus.Result:
                stateMachine.ChangeState(GameStateResult.instance);
                break;
            //state Pause
            case GameStatus.Pause:
                stateMachine.ChangeState(GameStatePause.instance);
                break;

        }
    }
    //add level in game data
    private void AddLevelInGameData(int levelUnlock)
    {
        // Only appends one entry. This keeps data in step with levels unlocked one after another;
        // skipping a level leaves data a slot short.
        if((levelUnlock) > gameData.data.Count)
        {
            gameData.data.Add(new GameData.LevelGame(0,0));
        }
    }

    //update point level property in game data
    private void UpdatePointInGameData(int level, int point)
    {
     
        gameData.data[level - 1].point = point;
    }
    //update star level property in game data
    private void UpdateStarInGameData(int level, int star)
    {

        gameData.data[level - 1].star = star;
    }

    //get gold
    public int GetGold()
    {
        return gameData.gold;
    }
    //plus gold
    public void PlusGold(int _gold)
    {
        gameData.gold += _gold;
    }
    //loss gold
    public void LossGold(int _gold)
    {
        // No lower bound here, so gold can go below zero if callers do not check GetGold first.
        gameData.gold -= _gold;
    }

    //kiem tra file save data
    public bool CheckGameContainData()
    {
        if(File.Exists(fileDatapath))
        {
            return true;
        }
        return false;
    }

    public void ResetData()
    {
        //creat new data
        gameData = new GameData();

        gameData.data.Add(new GameData.LevelGame(0, 0));
        gameData.gold = numberGoldNewData;

        // In-memory data is reset before the file is deleted; the PlayerPrefs timestamp is left
        // behind, but with no file LoadData still returns false.
        File.Delete(fileDatapath);
    }

    //load luu
    public bool LoadData()
    {
        try
        {
            //convert time save data to binary -> convert-> load  string
            DateTime dt = DateTime.FromBinary(Convert.ToInt64(PlayerPrefs.GetString("DataGame")));

            // check file //data luu trong file txt va trong  playerpref phai giong het can thiet cho bao mat
            if (!File.Exists(fileDatapath))
            {
                return false;
            }

            // check co bi sua doi hay ko
            FileInfo nf = new FileInfo(fileDatapath);

            // The file's last write time must equal the time stored at save; any later write,
            // including a manual edit, fails the match and the file is removed.
            if (nf.LastWriteTime.CompareTo(dt) != 0)
            {  
                //sai data -> xoa data
                File.Delete(fileDatapath);
                return false;
            }

            using (FileStream fileBinary = new FileStream(fileDatapath, FileMode.Open, FileAccess.Read))
            {
                XmlSerializer loadData = new XmlSerializer(typeof(GameData)); 
            
                gameData = loadData.Deserialize(fileBinary) as GameData;
            }
        }
        catch
        {
            // Parse and deserialization errors are treated the same as no save.
            return false;
        }

        return true;

    }
    //save data
    public void SaveData()
    {
        // An empty level list is never written, so an existing save is not overwritten by
        // uninitialised data.
        if(gameData.data.Count == 0)
        {
            return;
        }
        FileInfo f = new FileInfo(fileDatapath);
        f.Directory.Create();
        FileStream fileBinary = new FileStream(fileDatapath, FileMode.Create, FileAccess.Write);
        XmlSerializer saveData = new XmlSerializer(typeof(GameData));

        saveData.Serialize(fileBinary, gameData);
        // The stream must be closed before LastWriteTime is read below, so the stored time matches
        // the finished file.
        fileBinary.Close();

        //save time last write data file
        DateTime dt = f.LastWriteTime;

        //convert time to binary -> convert to string->save string
        long binaryTime = dt.ToBinary();
        PlayerPrefs.SetString("DataGame", binaryTime.ToString());


    }

    // auto save data
    private void OnApplicationQuit()
    {
        // Saving on quit and on pause keeps the file and PlayerPrefs timestamp updated together.
        SingletonNotDeleted<GameManager>.instance.SaveData();
        Debug.Log("save");
    }

    // auto save data
    private void OnApplicationPause()
    {
        SingletonNotDeleted<GameManager>.instance.SaveData();
        Debug.Log("isPasue");
    }

}
