/*
 * Loads level rows keyed by their Level field from the Table/LevelData asset. For stage 1 it
 * answers the experience stored on the next level's row and the number of levels.
 */
using System.Collections.Generic;
using UnityEngine;

public class LevelManager : Singleton<LevelManager>
{
    private Dictionary<int, LevelData> LevelTable = new Dictionary<int, LevelData>();

    public LevelManager()
    {
        SetTable(1, out LevelTable);
    }

    private void SetTable(int stage, out Dictionary<int, LevelData> table)
    {
        string st = (stage == 1 ? string.Empty : stage.ToString());
        TextAsset textAsset = Resources.Load("Table/LevelData" + st) as TextAsset;
        table = new Dictionary<int, LevelData>();
        if (textAsset != null)
        {
            AllLevelData bookInfoJsonObject = JsonUtility.FromJson<AllLevelData>(textAsset.text);
            for (int i = 0; i < bookInfoJsonObject.LevelData.Length; i++)
            {
                table.Add(bookInfoJsonObject.LevelData[i].Level, bookInfoJsonObject.LevelData[i]);
            }
        }
    }

    /// <summary>
    /// Reads the row for level plus one, so Exp(3, 1) returns row 4's Exp. At the highest level no
    /// next row exists, and it returns 0.
    /// </summary>
    public int Exp(int level, int stage)
    {
        switch (stage)
        {
            case 1:
                if (!LevelTable.ContainsKey(level+1)) return 0;
                return LevelTable[level + 1].Exp;
        }
        return 0;
    }

    /// <summary>
    /// Counts rows, which equals the top level only when levels are numbered from 1 without gaps.
    /// </summary>
    public int MaxLevel(int stage)
    {
        switch (stage)
        {
            case 1:
                return LevelTable.Count;
        }
        return 0;
    }
}
