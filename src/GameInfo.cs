/*
 * Keeps the player's level, experience, money and earning rate, writes each into its UI text and
 * saves it through PlayerPrefsManager on every assignment. Assigning Exp turns surplus experience
 * into levels by assigning Level repeatedly, so every level gained runs Level's side effects.
 * DoFlyExp delays the experience gain behind a flying effect once the tutorial is done. Update
 * redraws the earning text every frame so it reflects any active double-money time.
 */
using DG.Tweening;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
#pragma warning disable 0618


public class GameInfo : SingletonMono<GameInfo>
{

    /// <summary>
    /// Values above the scene's maximum level are dropped with no change. Cat stands for levels 2
    /// to 40 and the reached-level achievement are triggered only while
    /// PlayerPrefsManager.IsSetValue is true.
    /// </summary>
    public int Level
    {
        set
        {
            if (value > Singleton<LevelManager>.Instance.MaxLevel(SceneManager.GetActiveScene().buildIndex))
                return;

            level = value;
            TextLevel.text = level.ToString();
            PlayerPrefsManager.Level = level;

            if (PlayerPrefsManager.IsSetValue)
            {
                if (level <= 40 && level != 1)
                    SingletonMono<CatObjectGroup>.Instance.AddNewCatStand(PlayerPrefsManager.Level);
            }
            if (PlayerPrefsManager.IsSetValue)
                PopupAchievement.Instance.AddReachLevel();
        }

        get
        {
            return level;
        }
    }
    private int level = 1;


    [SerializeField] Text TextLevel;
    [SerializeField] Text TextExpLeft;
    [SerializeField] Text TextExpMid;
    [SerializeField] Text TextExpRight;
    [SerializeField] Slider SliderExp;
    private bool CanDoExpTween;
    public int Exp
    {
        set
        {
            // At maximum level the value is stored as given, the bar is shown full with a MAX
            // label, and no level-up processing runs.
            if (level >= Singleton<LevelManager>.Instance.MaxLevel(SceneManager.GetActiveScene().buildIndex))
            {
                TextExpLeft.text  = string.Empty;
                TextExpMid.text   = "MAX";
                TextExpRight.text = string.Empty;

                SliderExp.value = SliderExp.maxValue;

                exp = value;
                PlayerPrefsManager.Exp = exp;
                return;
            }
            

            exp = value;



            // Each pass subtracts the requirement of the current level and then raises the level.
            // For example, with 100 needed at level 1 and 150 at level 2, assigning 260 leaves 160
            // at level 2 and then 10 at level 3.
            while (level < Singleton<LevelManager>.Instance.MaxLevel(SceneManager.GetActiveScene().buildIndex) && exp >= Singleton<LevelManager>.Instance.Exp(Level, SceneManager.GetActiveScene().buildIndex))
            {
                
                exp -= Singleton<LevelManager>.Instance.Exp(Level, SceneManager.GetActiveScene().buildIndex);

                Level++;



                if (Level == 3)
                    SingletonMono<PageClick>.Instance.ShowExclamationShop();
            }


            // Reaching the maximum level inside the loop discards any leftover experience.
            if (level >= Singleton<LevelManager>.Instance.MaxLevel(SceneManager.GetActiveScene().buildIndex))
            {
                exp = 0;
            }

                

            PlayerPrefsManager.Exp = exp;

            // The first assignment sets the bar directly and every later one tweens it over 0.25
            // seconds. The fill is exp over the current level's requirement, so 10 of 200 gives
            // 0.05.
            if (CanDoExpTween)
            {
                SliderExp.DOValue((float)exp / Singleton<LevelManager>.Instance.Exp(Level, SceneManager.GetActiveScene().buildIndex), 0.25f);

            }
            else
            {
                SliderExp.value = (float)exp / Singleton<LevelManager>.Instance.Exp(Level, SceneManager.GetActiveScene().buildIndex);
                CanDoExpTween = true;
            }
            TextExpLeft.text = exp.ToString();
            TextExpRight.text = Singleton<LevelManager>.Instance.Exp(Level, SceneManager.GetActiveScene().buildIndex).ToString();
        }

        get
        {
            return exp;
        }
    }
    private int exp;

    [SerializeField] Text TextMoney;
    public float Money
    {
        set
        {
            money = value;
            // Money is capped at 1e21 before it is displayed and saved.
            if (money > 1e+21f)
                money = 1e+21f;
                

            TextMoney.text = SystemTools.ToUnitString(money);
            PlayerPrefsManager.Money = money;
        }
        get
        {
            return money;
        }
    }
    private float money;

    [SerializeField] Text TextMoneyEarn;
    /// <summary>
    /// The setter stores only the base rate; CheckDoubleMoeny doubles it for display.
    /// </summary>
    public float MoneyEarn
    {
        set
        {
            moneyearn = value;
            PlayerPrefsManager.MoneyEarn = moneyearn;
        }
        get
        {
            return moneyearn;
        }
    }
    private float moneyearn;

    private void Start()
    {

    }

    [SerializeField] GameObject LightSprayPrefab;
    [SerializeField] RectTransform RectTransformExpIconStar;

    


    /// <summary>
    /// After the tutorial the gain arrives 0.65 seconds later along with the effect; before it,
    /// experience is added at once with no effect.
    /// </summary>
    public void DoFlyExp(int addExp, Vector3 spawnPos)
    {
        if (PlayerPrefsManager.IsFinishTutorial)
        {
            StartCoroutine(PlayFlyExp(spawnPos));

            StartCoroutine(PlayScaleExp(addExp));
        }
        else
            Exp += addExp;
    }

    private IEnumerator PlayFlyExp(Vector3 spawnPos)
    {
        var cloneFly = Instantiate(LightSprayPrefab, spawnPos, Quaternion.identity);

        string placeID = string.Empty;

        // Level 1 and below uses Default_1 and levels above 40 reuse Level_40, so the lookup
        // always names a place.
        if (PlayerPrefsManager.Level <= 1)
        {
            placeID = "Default_1";
        }
        else if (PlayerPrefsManager.Level > 1 && PlayerPrefsManager.Level <= 40)
        {
            placeID = "Level_" + PlayerPrefsManager.Level.ToString();
        }
        else if (PlayerPrefsManager.Level > 40)
        {
            placeID = "Level_40";
        }


        // The effect's scale is the place's camera size over 10, so a size of 15 gives 1.5.
        cloneFly.transform.localScale = Vector3.one * (Singleton<PlaceManager>.Instance.CameraSize(placeID) / 10);

        cloneFly.transform.DOMove(RectTransformExpIconStar.position, 0.75f);
        // Picks one of two animation states at even odds.
        cloneFly.GetComponent<Animator>().Play((Random.Range(0, 100) < 50) ? "MoveRighter" : "MoveLefter");
        // The object lives for 1 second, longer than its 0.75 second move, and is then destroyed.
        yield return new WaitForSeconds(1f);

        Destroy(cloneFly);
    }

    private IEnumerator PlayScaleExp(int addExp)
    {
        yield return new WaitForSeconds(.65f);
        Exp += addExp;
        // The icon grows to 1.25 over 0.25 seconds, then shrinks back over 0.5 seconds.
        RectTransformExpIconStar.DOScale(Vector3.one * 1.25f, 0.25f);
        yield return new WaitForSeconds(.25f);
        RectTransformExpIconStar.DOScale(Vector3.one, 0.5f);
    }



    private void Update()
    {
        CheckDoubleMoeny();
    }

    /// <summary>
    /// Runs every frame from Update, so the label switches as soon as DoubleMoneyTime drops to zero
    /// or rises above it.
    /// </summary>
    private void CheckDoubleMoeny()
    {
        if (PlayerPrefsManager.DoubleMoneyTime > 0)
        {
            TextMoneyEarn.text = SystemTools.ToUnitString(moneyearn * 2);
        }
        else
        {
            TextMoneyEarn.text = SystemTools.ToUnitString(moneyearn);
        }
    }
}
