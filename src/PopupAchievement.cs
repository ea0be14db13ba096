/*
 * Keeps the achievement popup in step with six saved counters. Awake seeds a SubjectAchievement
 * from PlayerPrefsManager and attaches one observer per counter; each Add method copies a counter
 * that the caller has already saved and calls Notify with that counter's index. Claim states live
 * in PlayerPrefsManager.AchievementGetState, one entry per achievement with four tier fields,
 * where 1 means a tier can be claimed and GetReward turns it into 2. A reward click claims the
 * lowest claimable tier, adds the award to GameInfo.Money, saves the states and redraws that
 * element.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// 成就介面。SubjectAchievement記錄六項次數，六個Observer依索引檢查是否達成並更新對應的AchievementElement
/// 0:點擊箱子 1:玩家等級 2:購買貓咪 3:開箱子 4:合成貓咪 5:貓咪等級
/// </summary>
public class PopupAchievement : Popup
{
    /// <summary>
    /// Null until Awake runs; callers such as SpawnBox use Instance without a check, so this popup
    /// must already have awakened.
    /// </summary>
    private static PopupAchievement instance = null;

    public static PopupAchievement Instance
    {
        get
        {
            return instance;
        }
        set
        {
            instance = value;
        }
    }

    /// <summary>
    /// Must agree with the six observers attached in Awake and the six cases in SubjectValue.
    /// </summary>
    private const int AchievementCount = 6; //成就數量

    [SerializeField]
    private GameObject ButtonClose; //關閉按鈕

    [SerializeField]
    private List<AchievementElement> AchievementElementList = new List<AchievementElement>(); //依成就索引排列

    private SubjectAchievement AchievementSubject;

    private void Awake()
    {
        instance = this;

        // Padding runs first, so Start and GetReward find at least six claim entries.
        CheckGetState();

        AchievementSubject = new SubjectAchievement();
        AchievementSubject.TapBox = PlayerPrefsManager.TapBox;
        AchievementSubject.ReachLevel = PlayerPrefsManager.Level;
        AchievementSubject.BuyCatsTimes = PlayerPrefsManager.BuyCatsTimes;
        AchievementSubject.OpenBoxes = PlayerPrefsManager.OpenBoxTimes;
        AchievementSubject.FuseTimes = PlayerPrefsManager.FuseTimes;
        AchievementSubject.ReachCatLevel = PlayerPrefsManager.MaxLevel;

        // 加入順序即為Notify的索引
        AchievementSubject.Attach(new ObserverTapBox(AchievementSubject, this));
        AchievementSubject.Attach(new ObserverReachLevel(AchievementSubject, this));
        AchievementSubject.Attach(new ObserverBuyCatTimes(AchievementSubject, this));
        AchievementSubject.Attach(new ObserverOpenBoxes(AchievementSubject, this));
        AchievementSubject.Attach(new ObserverFuseTimes(AchievementSubject, this));
        AchievementSubject.Attach(new ObserverReachCatLevel(AchievementSubject, this));
    }

    private void Start()
    {
        AddClickEvent(ButtonClose, OnClickEvent);
        for (int i = 0; i < AchievementElementList.Count; i++)
        {
            // Every reward button shares OnClickEvent, which finds the element by comparing the
            // clicked object.
            AddClickEvent(AchievementElementList[i].GetButtonReward(), OnClickEvent);
        }

        // 上次離開時還有未領取的獎勵
        if (HasRewardNotGet())
        {
            SingletonMono<PageClick>.Instance.ShowExclamationAchievement();
        }
    }

    //確保領取狀態有六筆
    private void CheckGetState()
    {
        List<PlayerPrefsManager.AchievementGetStateStruct> getState = PlayerPrefsManager.AchievementGetState;
        // Six or more entries: nothing is written back. Example: a save holding 4 entries gets two
        // new entries appended and is saved once.
        if (getState.Count >= AchievementCount)
            return;

        while (getState.Count < AchievementCount)
        {
            getState.Add(new PlayerPrefsManager.AchievementGetStateStruct());
        }
        PlayerPrefsManager.AchievementGetState = getState;
    }

    private bool HasRewardNotGet()
    {
        List<PlayerPrefsManager.AchievementGetStateStruct> getState = PlayerPrefsManager.AchievementGetState;
        for (int i = 0; i < getState.Count; i++)
        {
            // A single tier equal to 1 in any achievement is enough; 0 and 2 both count as nothing
            // to claim.
            if (getState[i].Get1 == 1 || getState[i].Get2 == 1 || getState[i].Get3 == 1 || getState[i].Get4 == 1)
                return true;
        }
        return false;
    }

    #region 次數更新(呼叫前PlayerPrefsManager已更新)

    /// <summary>
    /// Each Add method rereads the saved total rather than incrementing, so an extra call notifies
    /// again but never double-counts.
    /// </summary>
    public void AddTapBox()
    {
        AchievementSubject.TapBox = PlayerPrefsManager.TapBox;
        AchievementSubject.Notify(0);
    }

    public void AddReachLevel()
    {
        AchievementSubject.ReachLevel = PlayerPrefsManager.Level;
        AchievementSubject.Notify(1);
    }

    public void AddBuyCats()
    {
        AchievementSubject.BuyCatsTimes = PlayerPrefsManager.BuyCatsTimes;
        AchievementSubject.Notify(2);
    }

    public void AddOpenBoxes()
    {
        AchievementSubject.OpenBoxes = PlayerPrefsManager.OpenBoxTimes;
        AchievementSubject.Notify(3);
    }

    public void AddFuseTimes()
    {
        AchievementSubject.FuseTimes = PlayerPrefsManager.FuseTimes;
        AchievementSubject.Notify(4);
    }

    public void AddReachCatLevel()
    {
        AchievementSubject.ReachCatLevel = PlayerPrefsManager.MaxLevel;
        AchievementSubject.Notify(5);
    }

    #endregion

    //依索引取得目前次數
    private int SubjectValue(int index)
    {
        switch (index)
        {
            case 0:
                return AchievementSubject.TapBox;
            case 1:
                return AchievementSubject.ReachLevel;
            case 2:
                return AchievementSubject.BuyCatsTimes;
            case 3:
                return AchievementSubject.OpenBoxes;
            case 4:
                return AchievementSubject.FuseTimes;
            case 5:
                return AchievementSubject.ReachCatLevel;
            default:
                // Any index outside 0–5 yields 0.
                return 0;
        }
    }

    //更新單一成就的顯示
    public void SetElementData(int index, int value)
    {
        // Out-of-range indices are ignored, so a list shorter than six only updates the elements
        // that exist.
        if (index < 0 || index >= AchievementElementList.Count)
            return;

        AchievementElementList[index].SetState(index, value);
    }

    //顯示成就介面
    public void ShowAchievement()
    {
        // All six elements are redrawn from the subject's cached counts before sliding in, so the
        // popup shows current values.
        for (int i = 0; i < AchievementCount; i++)
        {
            SetElementData(i, SubjectValue(i));
        }
        MoveInScreen();
    }

    private void OnClickEvent(GameObject gameObjectClick)
    {
        if (gameObjectClick.Equals(ButtonClose))
        {
            SingletonMono<MusicManager>.Instance.PlaySound(SoundName.Buttons);
            // Closing returns early, so the reward search below is skipped.
            MoveOutScreen();
            return;
        }

        for (int i = 0; i < AchievementElementList.Count; i++)
        {
            if (gameObjectClick.Equals(AchievementElementList[i].GetButtonReward()))
            {
                GetReward(i);
                break;
            }
        }
    }

    //領取最低一階已達成未領取的獎勵
    private void GetReward(int index)
    {
        List<PlayerPrefsManager.AchievementGetStateStruct> getState = PlayerPrefsManager.AchievementGetState;
        // Protects against a list shorter than the clicked index.
        if (index >= getState.Count)
            return;

        // The active scene's build index is passed as the stage to each award lookup.
        int stage = SceneManager.GetActiveScene().buildIndex;
        float award;

        // Only one tier is claimed per click, the lowest with state 1: with Get1=2, Get2=1 and
        // Get3=1, tier 2 is claimed and tier 3 waits for the next click.
        if (getState[index].Get1 == 1)
        {
            getState[index].Get1 = 2;
            // Achievement IDs passed on are 1-based: index 0, tapping the box, asks for ID 1.
            award = Singleton<AchievementManager>.Instance.Award1(index + 1, stage);
        }
        else if (getState[index].Get2 == 1)
        {
            getState[index].Get2 = 2;
            award = Singleton<AchievementManager>.Instance.Award2(index + 1, stage);
        }
        else if (getState[index].Get3 == 1)
        {
            getState[index].Get3 = 2;
            award = Singleton<AchievementManager>.Instance.Award3(index + 1, stage);
        }
        else if (getState[index].Get4 == 1)
        {
            getState[index].Get4 = 2;
            award = Singleton<AchievementManager>.Instance.Award4(index + 1, stage);
        }
        else
        {
            // Nothing claimable: no sound plays, no money is added and nothing is saved.
            return;
        }

        SingletonMono<MusicManager>.Instance.PlaySound(SoundName.Buttons);
        SingletonMono<GameInfo>.Instance.Money += award;
        // Assigning the list back is what saves the tier change made above.
        PlayerPrefsManager.AchievementGetState = getState;
        // Redraws only this element so its reward button reflects the new claim state.
        SetElementData(index, SubjectValue(index));
    }
}
