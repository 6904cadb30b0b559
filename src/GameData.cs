/*
 * XML save data: a coin total and one score-and-star record per unlocked level.
 */
using System;
using System.Xml.Serialization;
using System.Collections.Generic;


public class GameData
{
    [Serializable]
    public class LevelGame
    {
        public int star;
        public int point;
        public LevelGame(int _point, int _star)
        {
            star = _star;
            point = _point;
        }
        /// <summary>
        /// XmlSerializer needs this parameterless constructor to rebuild each entry.
        /// </summary>
        public LevelGame()
        {
            star = 0;
            point = 0;
        }

    }

    public int gold;                            // total coins
   
    public List<LevelGame> data;

    /// <summary>
    /// Starts with an empty list; callers add the first level record.
    /// </summary>
    public GameData()
    {
        data = new List<LevelGame>();
    }

 
}
