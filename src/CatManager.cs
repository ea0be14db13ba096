/*
 * Builds a dictionary of cat rows keyed by ID from the Table/CatData JSON asset when the manager
 * is constructed. It serves localized names and the earn, cost and count values for stage 1 only,
 * and returns empty text or zero for any other stage or an unknown ID.
 */
using System.Collections.Generic;
using UnityEngine;

public class CatManager : Singleton<CatManager>
{
    private Dictionary<int, CatData> CatTable = new Dictionary<int, CatData>();

    public CatManager()
    {
        SetTable(1, out CatTable);
    }

    /// <summary>
    /// Same loading rule as the other table managers: a missing asset leaves the table empty, and a
    /// repeated ID makes Add throw.
    /// </summary>
    private void SetTable(int stage, out Dictionary<int, CatData> table)
    {
        string st = (stage == 1 ? string.Empty : stage.ToString());
        TextAsset textAsset = Resources.Load("Table/CatData" + st) as TextAsset;
        table = new Dictionary<int, CatData>();
        if (textAsset != null)
        {
            AllCatData bookInfoJsonObject = JsonUtility.FromJson<AllCatData>(textAsset.text);
            for (int i = 0; i < bookInfoJsonObject.CatData.Length; i++)
            {
                table.Add(bookInfoJsonObject.CatData[i].ID, bookInfoJsonObject.CatData[i]);
            }
        }
    }

    public string Name(int id, int stage)
    {
        switch (stage)
        {
            case 1:
                if (!CatTable.ContainsKey(id)) return string.Empty;
                return LocaliztionManager.Instance.LocaliztionText(CatTable[id].Name);
        }
        return string.Empty;
    }

    public float Earn(int id, int stage)
    {
        switch (stage)
        {
            case 1:
                if (!CatTable.ContainsKey(id)) return 0;
                return CatTable[id].Earn;
        }
        return 0;
    }

    public float Cost(int id, int stage)
    {
        switch (stage)
        {
            case 1:
                if (!CatTable.ContainsKey(id)) return 0;
                return CatTable[id].Cost;
        }
        return 0;
    }

    /// <summary>
    /// Returns the row count minus one, so a table of 40 cats gives 39 and an empty table gives -1.
    /// Other stages give 0.
    /// </summary>
    public int Max(int stage)
    {
        switch (stage)
        {
            case 1:
                return CatTable.Count - 1;
        }
        return 0;
    }
}
