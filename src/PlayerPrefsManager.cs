/*
 * Keeps saved game settings and progress as static properties over Unity PlayerPrefs. Per-stage
 * values use a key made of "Stage", the active scene's build index and a suffix, so the same
 * property reads and writes a different entry in each scene. Global values use a fixed key. While
 * IsDelete is true, every getter returns its built-in default and every setter returns without
 * writing. Lists are stored as JSON through the JsonUtility wrapper types declared at the end, and
 * DeleteAll removes the global keys plus the per-stage keys for build indexes 1 and up.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityEngine.SceneManagement;

public class PlayerPrefsManager
{
    public static bool IsSetValue;
    /// <summary>
    /// When true, each property below ignores storage: getters return their fallback value and
    /// setters skip the write. Nothing in this class sets or clears it, and DeleteAll does not
    /// check it.
    /// </summary>
    public static bool IsDelete = false;

    public static bool IsRunTitle;
    public static bool IsLoading;
    public static bool IsRunTutorial;
    #region 刪除數值
    /// <summary>
    /// Removes eight global keys and sixteen per-stage keys for every build index from 1 through
    /// sceneCountInBuildSettings - 1. With four scenes in the build, that covers Stage1 to Stage3.
    /// Index 0 is skipped, so any Stage0 entries written while scene 0 was active remain.
    /// PlayerPrefs.Save is not called here.
    /// </summary>
    public static void DeleteAll()
    {

        PlayerPrefs.DeleteKey("NowLanguage");
        PlayerPrefs.DeleteKey("CloseTime");
        PlayerPrefs.DeleteKey("DoubleMoneyTime");
        PlayerPrefs.DeleteKey("CurrentStage");
        PlayerPrefs.DeleteKey("IsFinishTutorial");
        PlayerPrefs.DeleteKey("IsMuteBGM");
        PlayerPrefs.DeleteKey("IsMuteSound");
        PlayerPrefs.DeleteKey("IsRateUs");

        for (int i = 1; i <= SceneManager.sceneCountInBuildSettings - 1; i++)
        {
            PlayerPrefs.DeleteKey(string.Format("Stage{0}Level", i.ToString()));
            PlayerPrefs.DeleteKey(string.Format("Stage{0}Exp", i.ToString()));
            PlayerPrefs.DeleteKey(string.Format("Stage{0}Money", i.ToString()));
            PlayerPrefs.DeleteKey(string.Format("Stage{0}MoneyEarn", i.ToString()));
            PlayerPrefs.DeleteKey(string.Format("Stage{0}SpawnTime", i.ToString()));
            PlayerPrefs.DeleteKey(string.Format("Stage{0}MinLevel", i.ToString()));
            PlayerPrefs.DeleteKey(string.Format("Stage{0}MaxLevel", i.ToString()));
            PlayerPrefs.DeleteKey(string.Format("Stage{0}FreeGiftTime", i.ToString()));
            PlayerPrefs.DeleteKey(string.Format("Stage{0}LeaveTime", i.ToString()));
            PlayerPrefs.DeleteKey(string.Format("Stage{0}StandState", i.ToString()));
            PlayerPrefs.DeleteKey(string.Format("Stage{0}BuyTimes", i.ToString()));
            PlayerPrefs.DeleteKey(string.Format("Stage{0}TapBox", i.ToString()));
            PlayerPrefs.DeleteKey(string.Format("Stage{0}BuyCatsTimes", i.ToString()));
            PlayerPrefs.DeleteKey(string.Format("Stage{0}OpenBoxTimes", i.ToString()));
            PlayerPrefs.DeleteKey(string.Format("Stage{0}FuseTimes", i.ToString()));
            PlayerPrefs.DeleteKey(string.Format("Stage{0}AchievementGetState", i.ToString()));
        }

        Debug.Log("Delete All");
    }

    #endregion

    #region 場景物件的值

    #region 每個關卡的值

    /// <summary>
    /// 每個關卡的值前面的Key
    /// </summary>
    private static string NowStageString()
    {
        // The prefix is resolved on every access. A value written while scene 2 is active lands in
        // "Stage2Level", and it cannot be reached through these properties once scene 3 is active,
        // so another stage's values can be read only after that stage becomes the active scene.
        return "Stage" + SceneManager.GetActiveScene().buildIndex.ToString();
    }

    /// <summary>
    /// 關卡Level
    /// </summary>
    public static int Level
    {
        get
        {
            if (IsDelete) { return 1; }

            // A missing key yields 1, the same value returned while IsDelete is set, so a stage
            // with no saved data starts at level 1.
            return PlayerPrefs.GetInt(NowStageString() + "Level", 1);
        }
        set
        {
            if (IsDelete) { return; }

            PlayerPrefs.SetInt(NowStageString() + "Level", value);
        }
    }

    /// <summary>
    /// 關卡經驗值
    /// </summary>
    public static int Exp
    {
        get
        {
            if (IsDelete) { return 0; }

            return PlayerPrefs.GetInt(NowStageString() + "Exp", 0);
        }
        set
        {
            if (IsDelete) { return; }

            PlayerPrefs.SetInt(NowStageString() + "Exp", value);
        }
    }

    /// <summary>
    /// 關卡許願好感度錢
    /// </summary>
    public static float Money
    {
        get
        {
            if (IsDelete) { return 0; }

            // Stored as a float, so large totals keep only about seven significant digits.
            return PlayerPrefs.GetFloat(NowStageString() + "Money", 0);
        }
        set
        {
            if (IsDelete) { return; }

            PlayerPrefs.SetFloat(NowStageString() + "Money", value);
        }
    }

    /// <summary>
    /// 關卡每秒獲得的錢
    /// </summary>
    public static float MoneyEarn
    {
        get
        {
            if (IsDelete) { return 0; }

            return PlayerPrefs.GetFloat(NowStageString() + "MoneyEarn", 0);
        }
        set
        {
            // Writes are also dropped until IsFinishTutorial reads true, and that check reads
            // PlayerPrefs itself. A value assigned before the tutorial is finished is lost, and
            // reads keep returning the stored value or 0.
            if (IsDelete || !IsFinishTutorial) { return; }

            PlayerPrefs.SetFloat(NowStageString() + "MoneyEarn", value);
        }
    }

    /// <summary>
    /// 關卡生成時間
    /// </summary>
    public static int SpawnTime
    {
        get
        {
            if (IsDelete) { return 10; }

            // The default of 10 matches the value PurchaserManager.CheckProduct writes back when
            // no speed product has a receipt.
            return PlayerPrefs.GetInt(NowStageString() + "SpawnTime", 10);
        }
        set
        {
            if (IsDelete) { return; }

            PlayerPrefs.SetInt(NowStageString() + "SpawnTime", value);
        }
    }

    /// <summary>
    /// 關卡最小生成
    /// </summary>
    public static int MinLevel
    {
        get
        {
            if (IsDelete) { return 1; }

            // MinLevel and MaxLevel both default to 1. Nothing in this class keeps MinLevel at or
            // below MaxLevel; PurchaserManager raises MaxLevel itself when a purchase pushes
            // MinLevel above it.
            return PlayerPrefs.GetInt(NowStageString() + "MinLevel", 1);

        }
        set
        {
            if (IsDelete) { return; }

            PlayerPrefs.SetInt(NowStageString() + "MinLevel", value);
        }
    }

    /// <summary>
    /// 關卡最大生成
    /// </summary>
    public static int MaxLevel
    {
        get
        {
            if (IsDelete) { return 1; }

            return PlayerPrefs.GetInt(NowStageString() + "MaxLevel", 1);
        }
        set
        {
            if (IsDelete) { return; }

            PlayerPrefs.SetInt(NowStageString() + "MaxLevel", value);
        }
    }

    /// <summary>
    /// 上個免費禮物的時間
    /// </summary>
    public static int FreeGiftTime
    {
        get
        {
            if (IsDelete) { return 0; }

            return PlayerPrefs.GetInt(NowStageString() + "FreeGiftTime", 0);
        }
        set
        {
            if (IsDelete) { return; }

            PlayerPrefs.SetInt(NowStageString() + "FreeGiftTime", value);
        }
    }

    /// <summary>
    /// 離場的時間
    /// </summary>
    public static DateTime LeaveTime
    {
        get
        {
            if (IsDelete) { return DateTime.Now; }

            // A missing key falls back to the current time, formatted with InvariantCulture and
            // parsed back, so the result is the current time with fractional seconds dropped. Both
            // writing and reading use InvariantCulture, so a change of device culture does not
            // alter the stored format. A malformed stored string makes DateTime.Parse throw
            // FormatException.
            return DateTime.Parse(PlayerPrefs.GetString(NowStageString() + "LeaveTime", DateTime.Now.ToString(CultureInfo.InvariantCulture)), CultureInfo.InvariantCulture);
        }
        set
        {
            if (IsDelete) { return; }

            PlayerPrefs.SetString(NowStageString() + "LeaveTime", value.ToString(CultureInfo.InvariantCulture));
        }
    }

    /// <summary>
    /// 底座狀態
    /// </summary>
    public static List<StandStateStruct> StandState
    {
        get
        {
            if (IsDelete) { return new List<StandStateStruct>(); }

            // The fallback JSON names the StandStateList field and has to match
            // StandStateListStruct. Each read deserializes a new list, so editing the returned
            // list saves nothing until the list is assigned back to this property.
            StandStateListStruct _objet = JsonUtility.FromJson<StandStateListStruct>(PlayerPrefs.GetString(NowStageString() + "StandState",
                "{\"StandStateList\": []}"));

            // A null list is replaced by an empty one, so this getter never returns null.
            if (_objet.StandStateList == null)
                return new List<StandStateStruct>();
            else
                return _objet.StandStateList;
        }
        set
        {
            if (IsDelete) { return; }

            // The list is wrapped in a struct because JsonUtility serializes the fields of an
            // object, not a bare List at the top level.
            StandStateListStruct _objet = new StandStateListStruct();

            _objet.StandStateList = value;

            string _toJson = JsonUtility.ToJson(_objet);

            PlayerPrefs.SetString(NowStageString() + "StandState", _toJson);
        }
    }

    /// <summary>
    /// 平台購買次數
    /// </summary>
    public static List<int> BuyTimes
    {
        get
        {
            if (IsDelete) { return new List<int>(); }

            BuyTimesStruct _objet = JsonUtility.FromJson<BuyTimesStruct>(PlayerPrefs.GetString(NowStageString() + "BuyTimes",
                "{\"BuyTimes\": []}"));

            // Returns the deserialized list as is. With the fallback JSON, that list is empty.
            return _objet.BuyTimes;
        }
        set
        {
            if (IsDelete) { return; }

            BuyTimesStruct _objet = new BuyTimesStruct();

            _objet.BuyTimes = value;

            string _toJson = JsonUtility.ToJson(_objet);

            PlayerPrefs.SetString(NowStageString() + "BuyTimes", _toJson);
        }
    }

    /// <summary>
    /// 點擊箱子次數
    /// </summary>
    public static int TapBox
    {
        get
        {
            if (IsDelete) { return 0; }

            return PlayerPrefs.GetInt(NowStageString() + "TapBox", 0);
        }
        set
        {
            if (IsDelete) { return; }

            PlayerPrefs.SetInt(NowStageString() + "TapBox", value);
        }
    }

    /// <summary>
    /// 購買貓次數
    /// </summary>
    public static int BuyCatsTimes
    {
        get
        {
            if (IsDelete) { return 0; }

            return PlayerPrefs.GetInt(NowStageString() + "BuyCatsTimes", 0);
        }
        set
        {
            if (IsDelete) { return; }

            PlayerPrefs.SetInt(NowStageString() + "BuyCatsTimes", value);
        }
    }

    /// <summary>
    /// 打開箱子次數
    /// </summary>
    public static int OpenBoxTimes
    {
        get
        {
            if (IsDelete) { return 0; }

            return PlayerPrefs.GetInt(NowStageString() + "OpenBoxTimes", 0);
        }
        set
        {
            if (IsDelete) { return; }

            PlayerPrefs.SetInt(NowStageString() + "OpenBoxTimes", value);
        }
    }

    /// <summary>
    /// 猫夫妻交配次數
    /// </summary>
    public static int FuseTimes
    {
        get
        {
            if (IsDelete) { return 0; }

            return PlayerPrefs.GetInt(NowStageString() + "FuseTimes", 0);
        }
        set
        {
            if (IsDelete) { return; }

            PlayerPrefs.SetInt(NowStageString() + "FuseTimes", value);
        }
    }

    /// <summary>
    /// 成就是否領取
    /// </summary>
    public static List<AchievementGetStateStruct> AchievementGetState
    {
        get
        {
            if (IsDelete) { return new List<AchievementGetStateStruct>(); }

            // The fallback JSON uses the key GetStateList, which is the field name in
            // AchievementGetStateListStruct.
            AchievementGetStateListStruct _objet = JsonUtility.FromJson<AchievementGetStateListStruct>(PlayerPrefs.GetString(NowStageString() + "AchievementGetState",
                "{\"GetStateList\": []}"));

            if (_objet.GetStateList == null)
            {
                return new List<AchievementGetStateStruct>();
            }
            else
            {
                return _objet.GetStateList;
            }
        }
        set
        {
            if (IsDelete) { return; }

            AchievementGetStateListStruct _objet = new AchievementGetStateListStruct();

            _objet.GetStateList = value;

            string _toJson = JsonUtility.ToJson(_objet);

            PlayerPrefs.SetString(NowStageString() + "AchievementGetState", _toJson);
        }
    }
    #endregion

    #region 大環境的值

    /// <summary>
    /// 遊戲語言
    /// </summary>
    public static string NowLanguage
    {
        get
        {
            if (IsDelete) { return "EN"; }

            // The language code defaults to "EN" when the key is unset or while IsDelete is true.
            return PlayerPrefs.GetString("NowLanguage", "EN");
        }
        set
        {
            if (IsDelete) { return; }

            PlayerPrefs.SetString("NowLanguage", value);
        }
    }

    /// <summary>
    /// 關閉遊戲時的時間
    /// </summary>
    public static DateTime CloseTime
    {
        get
        {
            if (IsDelete) { return DateTime.Now; }

            // Uses the same InvariantCulture round trip as LeaveTime, but under one global key
            // shared by all stages.
            return DateTime.Parse(PlayerPrefs.GetString("CloseTime", DateTime.Now.ToString(CultureInfo.InvariantCulture)), CultureInfo.InvariantCulture);
        }
        set
        {
            if (IsDelete) { return; }

            PlayerPrefs.SetString("CloseTime", value.ToString(CultureInfo.InvariantCulture));
        }
    }

    /// <summary>
    /// 雙倍錢時間
    /// </summary>
    public static int DoubleMoneyTime
    {
        get
        {
            if (IsDelete) { return 0; }

            return PlayerPrefs.GetInt("DoubleMoneyTime", 0);
        }
        set
        {
            if (IsDelete) { return; }

            PlayerPrefs.SetInt("DoubleMoneyTime", value);
        }
    }

    /// <summary>
    /// 當前關卡
    /// </summary>
    public static int CurrentStage
    {
        get
        {
            if (IsDelete) { return 1; }

            // A single global number, separate from the active scene index that NowStageString
            // uses. Defaults to 1.
            return PlayerPrefs.GetInt("CurrentStage", 1);
        }
        set
        {
            if (IsDelete) { return; }

            PlayerPrefs.SetInt("CurrentStage", value);
        }
    }

    /// <summary>
    /// 是否完成教學
    /// </summary>
    public static bool IsFinishTutorial
    {
        get
        {
            if (IsDelete) { return false; }

            // Stored as an int flag. Only 1 reads as true, so 0, a missing key or any other number
            // reads as false.
            int _saveIn = PlayerPrefs.GetInt("IsFinishTutorial", 0);

            if (_saveIn == 1)
                return true;
            else
                return false;
        }
        set
        {
            if (IsDelete) { return; }

            int _saveIn = value ? 1 : 0;

            PlayerPrefs.SetInt("IsFinishTutorial", _saveIn);
        }
    }

    /// <summary>
    /// 是否有關閉bgm
    /// </summary>
    public static bool IsMuteBGM
    {
        get
        {

            if (IsDelete) { return false; }

            // Uses the same 1/0 int encoding as IsFinishTutorial.
            int _saveIn = PlayerPrefs.GetInt("IsMuteBGM", 0);

            if (_saveIn == 1)
                return true;
            else
                return false;

        }
        set
        {
            if (IsDelete) { return; }

            int _saveIn = value ? 1 : 0;

            PlayerPrefs.SetInt("IsMuteBGM", _saveIn);
        }
    }

    /// <summary>
    /// 是否有關閉音效
    /// </summary>
    public static bool IsMuteSound
    {
        get
        {
            if (IsDelete) { return false; }

            int _saveIn = PlayerPrefs.GetInt("IsMuteSound", 0);

            if (_saveIn == 1)
                return true;
            else
                return false;
        }
        set
        {
            if (IsDelete) { return; }

            int _saveIn = value ? 1 : 0;

            PlayerPrefs.SetInt("IsMuteSound", _saveIn);
        }
    }
    /// <summary>
    ///  是否有給accecpt
    /// </summary>
    public static bool IsRateUs
    {
        get
        {
            if (IsDelete) { return false; }

            int _saveIn = PlayerPrefs.GetInt("IsRateUs", 0);

            if (_saveIn == 1)
                return true;
            else
                return false;
        }
        set
        {
            if (IsDelete) { return; }

            int _saveIn = value ? 1 : 0;

            PlayerPrefs.SetInt("IsRateUs", _saveIn);
        }
    }

    #endregion

    #endregion

    #region Struct

    /// <summary>
    /// One saved stand entry. JsonUtility writes the public fields State, BoxType and Level by
    /// name, so after a field is renamed, previously saved values for it read back as 0.
    /// </summary>
    [Serializable]
    public struct StandStateStruct
    {
        public int State;
        public int BoxType;
        public int Level;
        public StandStateStruct(int state, int boxType, int level)
        {
            State = state;
            BoxType = boxType;
            Level = level;
        }
    }

    /// <summary>
    /// Wrapper whose field name is the key used in StandState's fallback JSON.
    /// </summary>
    [Serializable]
    public struct StandStateListStruct
    {
        public List<StandStateStruct> StandStateList;
    }

    /// <summary>
    /// Wrapper whose field name matches the "BuyTimes" key in that property's fallback JSON.
    /// </summary>
    [Serializable]
    public struct BuyTimesStruct
    {
        public List<int> BuyTimes;
    }

    /// <summary>
    /// A class rather than a struct; its GetStateList starts as an empty list whenever it is
    /// created with new.
    /// </summary>
    [Serializable]
    public class AchievementGetStateListStruct
    {
        public List<AchievementGetStateStruct> GetStateList = new List<AchievementGetStateStruct>();
    }

    /// <summary>
    /// Holds four int slots per achievement entry, serialized by field name in the same way as
    /// StandStateStruct.
    /// </summary>
    [Serializable]
    public class AchievementGetStateStruct
    {
        public int Get1;
        public int Get2;
        public int Get3;
        public int Get4;

        public AchievementGetStateStruct()
        {

        }
    }
    #endregion
}
