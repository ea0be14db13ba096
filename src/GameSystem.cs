/*
 * Runs the main scene's timers and time-away bookkeeping. Awake sends a player who skipped the
 * title back to scene 0 and copies saved progress into GameInfo. Start recovers the double-money
 * and free-gift countdowns and pays out income earned while away. Pausing and quitting stamp
 * LeaveTime and CloseTime; resuming after a real pause waits briefly before settling earnings and
 * shortening both countdowns. Each countdown property writes through to PlayerPrefsManager and its
 * popup on every set, so the one-second coroutines keep the save and UI current.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System;
using System.Collections;

public class GameSystem : SingletonMono<GameSystem>
{
    public RectTransform Canvas1RectTransform;
    public RectTransform MoneyEarnGroupRectTransform;
    [SerializeField]
    private PopupDoubleMoney PopupDoubleMoneyScript = null;
    [SerializeField]
    private PopupShop PopupShopScript = null;
    [SerializeField]
    private Animator AnimatorLigth = null;

    private int doublemoneytime = 0;
    private int freegifttime = 0;
    private bool isPause = false; //是否曾進入背景，啟動時的恢復事件不重算
    /// <summary>
    /// Seconds left of double income, up to 7200. Every set saves the value and refreshes the popup
    /// text, the slider (a fraction of 7200, so 3600 shows half) and the page button state.
    /// </summary>
    public int DoubleMoneyTime
    {
        get{ return doublemoneytime; }
        private set
        {
            doublemoneytime = value;
            PlayerPrefsManager.DoubleMoneyTime = doublemoneytime;
            PopupDoubleMoneyScript.SetTextRemainTime(SystemTools.TimeString(doublemoneytime));
            PopupDoubleMoneyScript.SetSliderTime(doublemoneytime / 7200f);
            PopupDoubleMoneyScript.CheckButtonState(doublemoneytime);
            PageClick.Instance.ChangeDoubleMoneyState(doublemoneytime);
        }        
    }
    /// <summary>
    /// Seconds spent without double income since the tutorial ended; it resets whenever double
    /// income is active.
    /// </summary>
    private float TimerCheckDouble = 0;
    /// <summary>
    /// 240 seconds pass without double income before the light starts shining.
    /// </summary>
    private float CheckDoubleMax = 4 * 60;

    /// <summary>
    /// Seconds until the free gift is available; every set saves the value and updates the shop
    /// popup.
    /// </summary>
    public int FreeGiftTime
    {
        get{ return freegifttime; }
        set
        {
            freegifttime = value;
            PlayerPrefsManager.FreeGiftTime = freegifttime;
            PopupShopScript.SetTextTime(freegifttime);
            PopupShopScript.CheckButtonState(freegifttime);
        }
    }

    void Awake()
    {
        // 如果是直接進入此場景的話
        if (!PlayerPrefsManager.IsRunTitle) {
            // The scene load finishes on a later frame, so the rest of Awake still runs and copies
            // the saved values.
            SceneManager.LoadScene(0);
        }

        GameInfo.Instance.Level = PlayerPrefsManager.Level;
        GameInfo.Instance.Exp = PlayerPrefsManager.Exp;
        GameInfo.Instance.Money = PlayerPrefsManager.Money;
        GameInfo.Instance.MoneyEarn = PlayerPrefsManager.MoneyEarn;
    }

    void Start()
    {
        Application.targetFrameRate = 60;
        // 檢查雙倍時間是否有恢復
        CheckRecoverDoubleMoney();
        // 檢查免費禮物時間是否有恢復
        CheckRecoverFreeGiftTime();
        // 結算餘額
        MathBackEarn();

        MusicManager.Instance.PlayBGM(BGMName.Stage1, true);

        // 是否要恢復
        PlayerPrefsManager.IsSetValue = true;

        // 教學訊息
        CheckTutorial();
    }

    /// <summary>
    /// Checks the tutorial.
    /// 檢查是否要播放教學
    /// </summary>
    private void CheckTutorial()
    {
        if (!PlayerPrefsManager.IsFinishTutorial) {
            PopupManager.Instance.ShowPopupTutorial(1);
        }
    }

    void Update()
    {
        // Escape is ignored while loading. Otherwise it closes any open pages first, and asks
        // about quitting only when none are open.
        if (Input.GetKeyDown(KeyCode.Escape) &&
            !PlayerPrefsManager.IsLoading) {
            // 關閉所有物件
            if (PopupManager.Instance.HasOtherPageShow()) {
                PopupManager.Instance.CloseAllPage();
            } else {
                PopupManager.Instance.ShowPopupQuitGame();
            }
        }

        CheckDoubleMoneyNotActive();
    }

    /// <summary>
    /// 檢查是否有連續不使用雙倍能量
    /// </summary>
    private void CheckDoubleMoneyNotActive()
    {
        // During the tutorial the idle timer is held at zero.
        if (!PlayerPrefsManager.IsFinishTutorial) {
            TimerCheckDouble = 0;
            return;
        }

        if (DoubleMoneyTime <= 0) {
            TimerCheckDouble += Time.deltaTime;

            if (TimerCheckDouble >= CheckDoubleMax) {
                // Checking the current clip name keeps Play from restarting the animation every
                // frame. The timer keeps counting past the limit until double income starts.
                if (AnimatorLigth.GetCurrentAnimatorClipInfo(0)[0].clip.name != "Shining") {
                    AnimatorLigth.Play("Shining");
                }
            }
        } else {
            TimerCheckDouble = 0;
            if (AnimatorLigth.GetCurrentAnimatorClipInfo(0)[0].clip.name != "StopShining") {
                AnimatorLigth.Play("StopShining");
            }
        }
    }

    void OnApplicationQuit()
    {
        // Both stamps get the same time. LeaveTime feeds income, box and free-gift recovery, while
        // CloseTime feeds the double-money countdown.
        PlayerPrefsManager.CurrentStage = SceneManager.GetActiveScene().buildIndex;
        PlayerPrefsManager.LeaveTime = UnbiasedTime.Instance.Now();
        PlayerPrefsManager.CloseTime = UnbiasedTime.Instance.Now();
    }

    void OnApplicationPause(bool pause)
    {
        PlayerPrefsManager.CurrentStage = SceneManager.GetActiveScene().buildIndex;
        if (pause) {
            // Marks a real trip to the background, so the resume branch runs only after one and
            // not on the resume event at launch.
            isPause = true;
            PlayerPrefsManager.LeaveTime = UnbiasedTime.Instance.Now();
            PlayerPrefsManager.CloseTime = UnbiasedTime.Instance.Now();
        } else if (isPause) {
            isPause = false;
            // 要把時差算出，直接運算的話會是0
            StartCoroutine(WaitUnbiasedTime());
        }
    }

    /// <summary>
    /// Earnings are settled before the double-money time is reduced, so MathBackEarn reads the
    /// saved double time from before the pause.
    /// </summary>
    private IEnumerator WaitUnbiasedTime()
    {
        yield return new WaitForSeconds(0.1f);

        MathBackEarn();
        MathDoubleMoneyTime();
        MathFreeGiftTime();
    }

    /// <summary>
    /// 離開遊戲時，有賺取錢(雙倍)
    /// </summary>
    private void MathBackEarn()
    {
        // No offline income is paid during the tutorial. An absence of a minute or less pays
        // nothing, and longer absences count at most 7200 seconds.
        if (!PlayerPrefsManager.IsFinishTutorial) return;

        float earn = 0;
        int span = (int)new TimeSpan(UnbiasedTime.Instance.Now().Ticks - PlayerPrefsManager.LeaveTime.Ticks).TotalSeconds;

        // 要離開一分鐘以上才有收入
        if (span <= 60) return;

        // 計算離開時間是否高於兩個小時
        if (span >= 7200) {
            span = 7200;
        }

        // Seconds beyond the remaining double time earn 0.2 of the rate, and doubled seconds earn
        // 0.4. E.g. 3600 s away with 600 s of double time at rate 10 gives 3000 x 10 x 0.2 + 600 x
        // 10 x 0.4 = 8400.
        if (span - PlayerPrefsManager.DoubleMoneyTime > 0) {
            earn = (span - PlayerPrefsManager.DoubleMoneyTime) * PlayerPrefsManager.MoneyEarn * 0.2f +
                PlayerPrefsManager.DoubleMoneyTime * PlayerPrefsManager.MoneyEarn * 0.4f;
        }

        // When double time covers the whole absence, every second earns 0.4 of the rate.
        if (span - PlayerPrefsManager.DoubleMoneyTime <= 0) {
            earn = span * PlayerPrefsManager.MoneyEarn * 0.4f;
        }


        Debug.Log(string.Format("Time span total second:{0} Earn:{1}", span, earn));
        if (earn > 0) {
            GameInfo.Instance.Money += earn;
            PopupManager.Instance.ShowPopupBackEarn(earn);
        }
    }

    /// <summary>
    /// 離開遊戲重開時，計算雙倍時間
    /// </summary>
    private void MathDoubleMoneyTime()
    {
        // Reduces the remaining double time by the seconds since CloseTime, clamping at 0. A
        // countdown coroutine that is still running keeps ticking from the new value.
        int span = (int)new TimeSpan(UnbiasedTime.Instance.Now().Ticks - PlayerPrefsManager.CloseTime.Ticks).TotalSeconds;

        DoubleMoneyTime -= span;
        if (DoubleMoneyTime <= 0) {
            DoubleMoneyTime = 0;
        }
    }

    /// <summary>
    /// 檢查是否有恢復雙倍時間
    /// </summary>
    private void CheckRecoverDoubleMoney()
    {
        // At launch, the time left is the saved remainder minus the seconds since CloseTime, and
        // the countdown restarts only if some remains; e.g. 1000 saved with 400 elapsed resumes at
        // 600.
        int span = (int)new TimeSpan(UnbiasedTime.Instance.Now().Ticks - PlayerPrefsManager.CloseTime.Ticks).TotalSeconds;

        if (PlayerPrefsManager.DoubleMoneyTime - span > 0) {
            DoubleMoneyTime = PlayerPrefsManager.DoubleMoneyTime - span;
            StartCoroutine(RunDoubleMoneyTime());
        } else {
            DoubleMoneyTime = 0;
        }
    }

    /// <summary>
    /// Starts the double money.
    /// 開始雙倍時間
    /// </summary>
    public void StartDoubleMoney()
    {
        DoubleMoneyTime = 7200;
        StartCoroutine(RunDoubleMoneyTime());
    }

    /// <summary>
    /// Runs the double money.
    /// 執行雙倍時間
    /// </summary>
    /// <returns>The double money time.</returns>
    private IEnumerator RunDoubleMoneyTime()
    {
        // Ticks once per second. The final set to 0 also pushes the finished state to the save and
        // the UI.
        while (DoubleMoneyTime > 0) {
            yield return new WaitForSeconds(1);
            DoubleMoneyTime--;
        }
        DoubleMoneyTime = 0;
    }

    /// <summary>
    /// 離開遊戲時，免費禮物有過的時間
    /// </summary>
    private void MathFreeGiftTime()
    {
        // Uses LeaveTime, unlike the double-money countdown, which uses CloseTime.
        int span = (int)new TimeSpan(UnbiasedTime.Instance.Now().Ticks - PlayerPrefsManager.LeaveTime.Ticks).TotalSeconds;

        FreeGiftTime -= span;
        if (FreeGiftTime <= 0) {
            FreeGiftTime = 0;
        }
    }

    /// <summary>
    /// 重開遊戲時，檢查免費禮物的時間
    /// </summary>
    private void CheckRecoverFreeGiftTime()
    {
        int span = (int)new TimeSpan(UnbiasedTime.Instance.Now().Ticks - PlayerPrefsManager.LeaveTime.Ticks).TotalSeconds;

        // With gift time left, the shop marker is hidden and the countdown resumes. Otherwise the
        // gift is ready and the marker is shown, but only from level 3.
        if (PlayerPrefsManager.FreeGiftTime - span > 0) {
            FreeGiftTime = PlayerPrefsManager.FreeGiftTime - span;
            PageClick.Instance.HideExclamationShop();
            StartCoroutine(RunFreeGiftTime());
        } else {
            FreeGiftTime = 0;
            if (PlayerPrefsManager.Level >= 3)
                PageClick.Instance.ShowExclamationShop();
        }
    }

    /// <summary>
    /// Starts the free gift time.
    /// 開始免費禮物倒數
    /// </summary>
    public void StartFreeGiftTime()
    {
        // Starts a two-hour wait for the next free gift, with the shop marker hidden until it
        // ends.
        FreeGiftTime = 7200;
        PageClick.Instance.HideExclamationShop();
        StartCoroutine(RunFreeGiftTime());
    }

    /// <summary>
    /// Runs the free gift time.
    /// 執行免費禮物倒數
    /// </summary>
    /// <returns>The free gift time.</returns>
    private IEnumerator RunFreeGiftTime()
    {
        while (FreeGiftTime > 0) {
            yield return new WaitForSeconds(1);
            FreeGiftTime--;
        }

        FreeGiftTime = 0;
        // The marker is shown when the countdown ends, whatever the level.
        PageClick.Instance.ShowExclamationShop();
    }
}
