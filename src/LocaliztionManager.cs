/*
 * Keeps one static table of multi-language text rows loaded from the Table/LocalizationData JSON
 * asset. It turns a numeric text ID into the string for the current language, read from
 * PlayerPrefsManager.NowLanguage, or into the string for one fixed language through the TextXX
 * getters. Each lookup first makes sure the table is loaded. It returns an empty string for an
 * unknown ID, a null entry or an unrecognized language, and it turns each [r] marker into a line
 * break. Text components register in a static list, so ChangeLanguage can store the new language
 * and push it to each of them.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 語言系統，必須在Start前註冊好ID＆字串，否則會報錯，因為都是在Start時實作
/// </summary>
public class LocaliztionManager : Singleton<LocaliztionManager>
{

    #region 語言紀錄 & 語言清單
    /// <summary>
    /// This table is static, so its rows are shared by every instance. CheckLoad reloads only when
    /// the table is empty, so a reload never meets keys that are already present.
    /// </summary>
    private static Dictionary<uint, Localiztion> LocalizationTable = new Dictionary<uint, Localiztion>();
    /// <summary>
    /// Holds the components registered through AddTextLocalization. ChangeLanguage walks this list
    /// in order.
    /// </summary>
    private static List<TextLocalization> TextLocalizationList = new List<TextLocalization>();
    #endregion

    #region 初始化語言表＆腳本清單

    public LocaliztionManager()
    {
        LoadLocaliztionTextAsset();
    }

    /// <summary>
    /// Row IDs must be unique, because Add throws on a repeat and stops the load part way. If the
    /// asset is missing, nothing is added and the table stays empty.
    /// </summary>
    private void LoadLocaliztionTextAsset()
    {
        TextAsset TextLocalizationAsset = Resources.Load("Table/LocalizationData") as TextAsset;
        if (TextLocalizationAsset != null)
        {
            AllLocaliztion BookInfoJsonObject = JsonUtility.FromJson<AllLocaliztion>(TextLocalizationAsset.text);
            foreach (Localiztion localiztion in BookInfoJsonObject.LocaliztionData)
            {
                LocalizationTable.Add(localiztion.ID, localiztion);
            }
        }
    }

    /// <summary>
    /// Lazy reload: an empty table, for example after a missing asset, is loaded again on every
    /// lookup.
    /// </summary>
    private void CheckLoad()
    {
        if (LocalizationTable.Count <= 0)
        {
            LoadLocaliztionTextAsset();
        }
    }
    #endregion

    #region 對外接口（可直接使用）
    /// <summary>
    /// 依ID取得目前語言的文字
    /// </summary>
    /// <param name="id">文字ID</param>
    /// <returns>返回依照目前語言的文字</returns>
    public string LocaliztionText(uint id)
    {
        CheckLoad();
        #region 安全性檢查
        if (!LocalizationTable.ContainsKey(id)) return string.Empty;
        // Each guard pairs the current language with its own column. A null entry for that
        // language yields an empty string instead of a NullReferenceException on the Replace call
        // below.
        if (PlayerPrefsManager.NowLanguage == "EN" && LocalizationTable[id].EN == null) return string.Empty;
        if (PlayerPrefsManager.NowLanguage == "ES" && LocalizationTable[id].ES == null) return string.Empty;
        if (PlayerPrefsManager.NowLanguage == "ZH_TW" && LocalizationTable[id].ZH_TW == null) return string.Empty;
        if (PlayerPrefsManager.NowLanguage == "ZH_CH" && LocalizationTable[id].ZH_CH == null) return string.Empty;
        if (PlayerPrefsManager.NowLanguage == "JA" && LocalizationTable[id].JA == null) return string.Empty;
        if (PlayerPrefsManager.NowLanguage == "KO" && LocalizationTable[id].KO == null) return string.Empty;
        if (PlayerPrefsManager.NowLanguage == "DE" && LocalizationTable[id].DE == null) return string.Empty;
        if (PlayerPrefsManager.NowLanguage == "FR" && LocalizationTable[id].FR == null) return string.Empty;
        if (PlayerPrefsManager.NowLanguage == "IT" && LocalizationTable[id].IT == null) return string.Empty;
        #endregion
        // The [r] marker in stored text becomes a newline, so 'Hi[r]there' comes back as two
        // lines. Language codes are compared case-sensitively, so a code that is not listed, such
        // as 'en', falls to the default and returns an empty string.
        switch (PlayerPrefsManager.NowLanguage)
        {
            case "EN":
                return LocalizationTable[id].EN.Replace("[r]", "\n");
            case "ES":
                return LocalizationTable[id].ES.Replace("[r]", "\n");
            case "ZH_TW":
                return LocalizationTable[id].ZH_TW.Replace("[r]", "\n");
            case "ZH_CH":
                return LocalizationTable[id].ZH_CH.Replace("[r]", "\n");
            case "JA":
                return LocalizationTable[id].JA.Replace("[r]", "\n");
            case "KO":
                return LocalizationTable[id].KO.Replace("[r]", "\n");
            case "DE":
                return LocalizationTable[id].DE.Replace("[r]", "\n");
            case "FR":
                return LocalizationTable[id].FR.Replace("[r]", "\n");
            case "IT":
                return LocalizationTable[id].IT.Replace("[r]", "\n");
            default:
                return string.Empty;
        };
    }

    /// <summary>
    /// TextEN through TextIT ignore the current language and each read one fixed column. They use
    /// the same load check, null guards and [r] replacement.
    /// </summary>
    public string TextEN(uint id)
    {
        CheckLoad();
        #region 安全性檢查
        if (!LocalizationTable.ContainsKey(id)) return string.Empty;
        if (LocalizationTable[id].EN == null) return string.Empty;
        #endregion
        return LocalizationTable[id].EN.Replace("[r]", "\n");
    }

    public string TextES(uint id)
    {
        CheckLoad();
        #region 安全性檢查
        if (!LocalizationTable.ContainsKey(id)) return string.Empty;
        if (LocalizationTable[id].ES == null) return string.Empty;
        #endregion
        return LocalizationTable[id].ES.Replace("[r]", "\n");
    }

    public string TextZH_TW(uint id)
    {
        CheckLoad();
        #region 安全性檢查
        if (!LocalizationTable.ContainsKey(id)) return string.Empty;
        if (LocalizationTable[id].ZH_TW == null) return string.Empty;
        #endregion
        return LocalizationTable[id].ZH_TW.Replace("[r]", "\n");
    }

    public string TextZH_CH(uint id)
    {
        CheckLoad();
        #region 安全性檢查
        if (!LocalizationTable.ContainsKey(id)) return string.Empty;
        if (LocalizationTable[id].ZH_CH == null) return string.Empty;
        #endregion
        return LocalizationTable[id].ZH_CH.Replace("[r]", "\n");
    }

    public string TextJA(uint id)
    {
        CheckLoad();
        #region 安全性檢查
        if (!LocalizationTable.ContainsKey(id)) return string.Empty;
        if (LocalizationTable[id].JA == null) return string.Empty;
        #endregion
        return LocalizationTable[id].JA.Replace("[r]", "\n");
    }

    public string TextKO(uint id)
    {
        CheckLoad();
        #region 安全性檢查
        if (!LocalizationTable.ContainsKey(id)) return string.Empty;
        if (LocalizationTable[id].KO == null) return string.Empty;
        #endregion
        return LocalizationTable[id].KO.Replace("[r]", "\n");
    }

    public string TextDE(uint id)
    {
        CheckLoad();
        #region 安全性檢查
        if (!LocalizationTable.ContainsKey(id)) return string.Empty;
        if (LocalizationTable[id].DE == null) return string.Empty;
        #endregion
        return LocalizationTable[id].DE.Replace("[r]", "\n");
    }

    public string TextFR(uint id)
    {
        CheckLoad();
        #region 安全性檢查
        if (!LocalizationTable.ContainsKey(id)) return string.Empty;
        if (LocalizationTable[id].FR == null) return string.Empty;
        #endregion
        return LocalizationTable[id].FR.Replace("[r]", "\n");
    }

    public string TextIT(uint id)
    {
        CheckLoad();
        #region 安全性檢查
        if (!LocalizationTable.ContainsKey(id)) return string.Empty;
        if (LocalizationTable[id].IT == null) return string.Empty;
        #endregion
        return LocalizationTable[id].IT.Replace("[r]", "\n");
    }

    #endregion

    #region 對外語系統一紀錄接口

    /// <summary>
    /// Registration is a plain list add, so adding the same component twice makes ChangeLanguage
    /// update it twice.
    /// </summary>
    public static void AddTextLocalization(TextLocalization textlocalization)
    {
        TextLocalizationList.Add(textlocalization);
    }

    public static void RemoveTextLocalization(TextLocalization textlocalization)
    {
        TextLocalizationList.Remove(textlocalization);
    }

    /// <summary>
    /// 改變對外語系
    /// </summary>
    /// <param name="language">傳入指定語系列舉</param>
    public static void ChangeLanguage(Language language)
    {
        // The enum member name is stored as the language code. Language member names must
        // therefore match the case labels in LocaliztionText, such as ZH_TW, or every lookup
        // returns empty text.
        PlayerPrefsManager.NowLanguage = language.ToString();
        if(TextLocalizationList.Count > 0)
        {
            for (int i = 0; i < TextLocalizationList.Count; i++)
            {
                // Each registered component receives the new language and then refreshes itself
                // with its own ID, in registration order.
                TextLocalizationList[i].LanguageCheck = language;
                TextLocalizationList[i].SetLocalization(TextLocalizationList[i].ID);
            }
        }
    }
    #endregion
}
