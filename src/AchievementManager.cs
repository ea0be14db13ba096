/*
 * Loads achievement rows from a JSON text asset under Resources into a dictionary keyed by row ID
 * when the manager is constructed, then answers lookups of single fields by ID. Every getter takes
 * a stage, but only stage 1 is served from the loaded table. Any other stage, like an ID that is
 * not in the table, yields an empty string or zero. The name and Info getters pass the stored
 * value to LocaliztionManager.LocaliztionText, so those fields hold text IDs rather than display
 * text.
 */
using System.Collections.Generic;
using UnityEngine;

public class AchievementManager : Singleton<AchievementManager>
{
    /// <summary>
    /// The dictionary created here is replaced at once, because the constructor assigns this field
    /// through SetTable's out parameter.
    /// </summary>
    private Dictionary<int, AchievementData> AchievementTable = new Dictionary<int, AchievementData>();

    public AchievementManager()
    {
        SetTable(1, out AchievementTable);
    }

    /// <summary>
    /// Stage 1 maps to the bare asset name and any other stage appends its number, so stage 2 would
    /// read Table/AchievementData2. The table always starts as a new dictionary, and if the asset
    /// is missing it stays empty, so every getter falls back to its default. IDs must be unique,
    /// because Dictionary.Add throws on a repeated key and stops the load part way.
    /// </summary>
    private void SetTable(int stage, out Dictionary<int, AchievementData> table)
    {
        string st = (stage == 1 ? string.Empty : stage.ToString());
        TextAsset textAsset = Resources.Load("Table/AchievementData" + st) as TextAsset;
        table = new Dictionary<int, AchievementData>();
        if (textAsset != null)
        {
            AllAchievementData bookInfoJsonObject = JsonUtility.FromJson<AllAchievementData>(textAsset.text);
            for (int i = 0; i < bookInfoJsonObject.AchievementData.Length; i++)
            {
                table.Add(bookInfoJsonObject.AchievementData[i].ID, bookInfoJsonObject.AchievementData[i]);
            }
        }
    }

    /// <summary>
    /// Returns the localized first name of an achievement. The other name getters and Info follow
    /// the same pattern, each on its own field.
    /// </summary>
    public string Name1(int id, int stage)
    {
        switch (stage)
        {
            case 1:
                if (!AchievementTable.ContainsKey(id)) return string.Empty;
                return LocaliztionManager.Instance.LocaliztionText(AchievementTable[id].Name1);
        }
        return string.Empty;
    }

    public string Name2(int id, int stage)
    {
        switch (stage)
        {
            case 1:
                if (!AchievementTable.ContainsKey(id)) return string.Empty;
                return LocaliztionManager.Instance.LocaliztionText(AchievementTable[id].Name2);
        }
        return string.Empty;
    }

    public string Name3(int id, int stage)
    {
        switch (stage)
        {
            case 1:
                if (!AchievementTable.ContainsKey(id)) return string.Empty;
                return LocaliztionManager.Instance.LocaliztionText(AchievementTable[id].Name3);
        }
        return string.Empty;
    }

    public string Name4(int id, int stage)
    {
        switch (stage)
        {
            case 1:
                if (!AchievementTable.ContainsKey(id)) return string.Empty;
                return LocaliztionManager.Instance.LocaliztionText(AchievementTable[id].Name4);
        }
        return string.Empty;
    }

    public string Info(int id, int stage)
    {
        switch (stage)
        {
            case 1:
                if (!AchievementTable.ContainsKey(id)) return string.Empty;
                return LocaliztionManager.Instance.LocaliztionText(AchievementTable[id].Info); ;
        }
        return string.Empty;
    }

    /// <summary>
    /// Times1 to Times4 return the stored counts unchanged. An unknown ID or a stage other than 1
    /// also returns 0, so a caller cannot tell a missing row from a stored zero.
    /// </summary>
    public int Times1(int id, int stage)
    {
        switch (stage)
        {
            case 1:
                if (!AchievementTable.ContainsKey(id)) return 0;
                return AchievementTable[id].Times1;

        }
        return 0;
    }

    public int Times2(int id, int stage)
    {
        switch (stage)
        {
            case 1:
                if (!AchievementTable.ContainsKey(id)) return 0;
                return AchievementTable[id].Times2;
        }
        return 0;
    }

    public int Times3(int id, int stage)
    {
        switch (stage)
        {
            case 1:
                if (!AchievementTable.ContainsKey(id)) return 0;
                return AchievementTable[id].Times3;
        }
        return 0;
    }

    public int Times4(int id, int stage)
    {
        switch (stage)
        {
            case 1:
                if (!AchievementTable.ContainsKey(id)) return 0;
                return AchievementTable[id].Times4;
        }
        return 0;
    }

    /// <summary>
    /// Award1 to Award4 return the float values from the row without scaling, and the 0 fallback
    /// converts to 0f.
    /// </summary>
    public float Award1(int id, int stage)
    {
        switch (stage)
        {
            case 1:
                if (!AchievementTable.ContainsKey(id)) return 0;
                return AchievementTable[id].Award1;
        }
        return 0;
    }

    public float Award2(int id, int stage)
    {
        switch (stage)
        {
            case 1:
                if (!AchievementTable.ContainsKey(id)) return 0;
                return AchievementTable[id].Award2;
        }
        return 0;
    }

    public float Award3(int id, int stage)
    {
        switch (stage)
        {
            case 1:
                if (!AchievementTable.ContainsKey(id)) return 0;
                return AchievementTable[id].Award3;
        }
        return 0;
    }

    public float Award4(int id, int stage)
    {
        switch (stage)
        {
            case 1:
                if (!AchievementTable.ContainsKey(id)) return 0;
                return AchievementTable[id].Award4;
        }
        return 0;
    }
}
