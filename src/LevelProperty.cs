using UnityEngine;

/// <summary>
/// Runtime state of one level: scene, loading text and image, lock flag, and the best score with
/// its stars.
/// </summary>
public class LevelProperty
{
    public string nameLevel;        //scenes name   // ten scenes
    public string notification;     //notification    // thong bao level
    public Sprite bGLoadingLevel;   // backgroud loading level   // anh loading
    private bool isLock;            // kiem tra level co bi khoa kg
    private int point;              //diem
    private int star;               // sao

    /// <summary>
    /// isLock keeps its default of false here, so an object made this way starts unlocked.
    /// </summary>
    public LevelProperty()
    {
        nameLevel = null;
        notification = null;
        bGLoadingLevel = null;

        point = 0;
        star = 0;
    }
   
    public LevelProperty(string _nameLevel, string _notification, Sprite _bGLoadingLevel)
    {
        nameLevel = _nameLevel;
        notification = _notification;
        bGLoadingLevel = _bGLoadingLevel;

        isLock = true;
        point = 0;
        star = 0;

    }
    public LevelProperty(string _nameLevel, string _notification, Sprite _bGLoadingLevel,bool _isLock, int _point, int _star)
    {
        nameLevel = _nameLevel;
        notification = _notification;
        bGLoadingLevel = _bGLoadingLevel;

        isLock = _isLock;
        point = _point;
        star = _star;

    }

    //update
    public void UpdateReward(int _point, int _star)
    {
        // Stars are taken with a strictly higher score or on the first clear (no star yet); a tie
        // or a lower score with more stars changes nothing.
        if(_point > point || star == 0)
        {
            point = _point;
            star = _star;
        }
    }
    //get
    public bool GetLock()
    {
        return isLock;
    }
    public int GetPoint()
    {
        return point;
    }
    public int GetStar()
    {
        return star;
    }
    /// <summary>
    /// Unlocking clears the score and stars, so it must not be called on a level that is already
    /// open.
    /// </summary>
    public void UnlockLevel()
    {
        isLock = false;
        point = 0;
        star = 0;
    }
    
}
