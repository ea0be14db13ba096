/*
 * Runs the upgrade screen that sells two in-app purchases: one raises the minimum spawn level and
 * one shortens the spawn time. Opening it stores the scene build index in Stage. It then fills
 * both halves through CheckBoxLevel and CheckSpawnTime, which build product ids from the current
 * values and Stage and ask PurchaserManager for their prices. A buy click hands PurchaserManager a
 * BuyAfterDo callback, and only that callback applies the upgrade and refreshes its half.
 * CanDoTweenScale limits the badge pop animation to upgrades made while the screen is open.
 */
using DG.Tweening;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class PopupUpgradeBox : Popup //點擊升級按鈕
{
    /// <summary>
    /// The level badge uses index MinLevel minus one, so MinLevel 1 to 11 fits. The speed badge
    /// uses entries 0 to 3. A null entry hides the badge.
    /// </summary>
    [SerializeField]
    private Sprite[] SpriteBadge = new Sprite[11]; //升級提示內放在按鈕上的沾黏

    [SerializeField]
    private PurchaserManager PurchaserManagerScript;

    [SerializeField]
    private GameObject ButtonBuy1; //第一個升級按鈕(生成等級)

    [SerializeField]
    private RectTransform RectTransformButtonBuy1;

    [SerializeField]
    private GameObject ButtonBuy2; //第二個升級按鈕(生成速度)

    [SerializeField]
    private RectTransform RectTransformButtonBuy2;

    [SerializeField]
    private Image ImageBadge1; //提示上著在按鈕上的沾黏

    [SerializeField]
    private RectTransform RectTransformBadge1;

    [SerializeField]
    private Text TextTitle1; //提示文字

    [SerializeField]
    private Text TextFrom1; //提示前級(使用沾黏)

    [SerializeField]
    private Text TextTo1; //提示後級(使用沾黏)

    [SerializeField]
    private RectTransform RectTransformArrow1; //提示箭頭

    [SerializeField]
    private Text TextPrice1; //按鈕價格

    [SerializeField]
    private Animator AnimatorLightGroup1; //按鈕升級閃光動畫

    [SerializeField]
    private Image ImageBadge2; //提示上著在按鈕上的沾黏

    [SerializeField]
    private RectTransform RectTransformBadge2;

    [SerializeField]
    private Text TextTitle2; //提示文字

    [SerializeField]
    private Text TextContent2; //提示文字(使用沾黏)

    [SerializeField]
    private Text TextPrice2; //按鈕價格

    [SerializeField]
    private Animator AnimatorLightGroup2; //按鈕升級閃光動畫

    [SerializeField]
    private GameObject ButtonClose;//關閉介面按鈕

    /// <summary>
    /// Read on each open. Stage 1 uses the plain product ids, and any other index adds a b suffix.
    /// </summary>
    private int Stage; //關卡

    /// <summary>
    /// False while ShowUpgradeBox fills the screen and after closing, so badge coroutines started
    /// at those times end at once.
    /// </summary>
    private bool CanDoTweenScale;

    //初始時用
    private void Start()
    {
        AddClickEvent(ButtonBuy1, OnClickEvent);
        AddClickEvent(ButtonBuy2, OnClickEvent);
        AddClickEvent(ButtonClose, OnClickEvent);
    }

    //顯示升級介面
    public void ShowUpgradeBox()
    {
        // The coroutines started by CheckBoxLevel and CheckSpawnTime reach their flag check
        // immediately and still see false. Opening therefore shows the badges without the pop.
        CanDoTweenScale = false;
        MoveInScreen();
        Stage = SceneManager.GetActiveScene().buildIndex;
        CheckBoxLevel();
        CheckSpawnTime();
        CanDoTweenScale = true;
    }

    //升級相關按鈕
    private void OnClickEvent(GameObject gameObjectClick)
    {
        if (gameObjectClick.Equals(ButtonClose))
        {
            SingletonMono<MusicManager>.Instance.PlaySound(SoundName.Buttons);
            CanDoTweenScale = false;
            MoveOutScreen();
        }
        else if (gameObjectClick.Equals(ButtonBuy1))
        {
            SingletonMono<MusicManager>.Instance.PlaySound(SoundName.Buttons);
            // MinLevel is passed as the tier being bought. Nothing changes here unless
            // PurchaserManager invokes the callback.
            PurchaserManagerScript.BuyUpgradeBuilding(PlayerPrefsManager.MinLevel, new BuyAfterDo(() =>
            {
                UpgradeCatLevel();
            }));
        }
        else if (gameObjectClick.Equals(ButtonBuy2))
        {
            SingletonMono<MusicManager>.Instance.PlaySound(SoundName.Buttons);
            int payLevel;

            // Maps the current spawn time to a price tier: 10 gives 1, 5 gives 2 and 3 gives 3.
            // Any other value, such as the final 1, gives 0. This matches the ccspeed tiers in
            // CheckSpawnTime.
            switch (PlayerPrefsManager.SpawnTime)
            {
                case 10:
                    payLevel = 1;
                    break;
                case 5:
                    payLevel = 2;
                    break;
                case 3:
                    payLevel = 3;
                    break;
                default:
                    payLevel = 0;
                    break;
            }
            PurchaserManagerScript.BuySpawnTime(payLevel, new BuyAfterDo(() =>
            {
                UpgreadSpawnTime();
            }));
        }
    }

    //升級生成等級
    private void UpgradeCatLevel()
    {
        SingletonMono<MusicManager>.Instance.PlaySound(SoundName.NewCat);
        AnimatorLightGroup1.Play("DoLight");

        // After the increment, MaxLevel is pulled up if it falls behind, and the shop state is
        // recomputed. For example, reaching MinLevel 5 passes true to ChangeShopState.
        PlayerPrefsManager.MinLevel++;

        if (PlayerPrefsManager.MaxLevel < PlayerPrefsManager.MinLevel)
        {
            PlayerPrefsManager.MaxLevel = PlayerPrefsManager.MinLevel;
            SingletonMono<PageClick>.Instance.ChangeShopState(PlayerPrefsManager.MaxLevel >= 5);
        }

        CatStand tempCatStand = null;
        Cat tempCat = null;
        Box tempBox = null;

        // For each stand, a seated cat is checked first, and the box slot only when there is no
        // cat. Only the first child of each slot is looked at. For example, going from 3 to 4, a
        // level 3 cat gets IAPUpgradeCat and a level 5 cat is left alone.
        for (int i = 0; i < SingletonMono<CatObjectGroup>.Instance.CatStandList.Count; i++)//為箱子及貓咪做等級檢查，低於最低等級者提升等級
        {
            tempCatStand = SingletonMono<CatObjectGroup>.Instance.CatStandList[i];
            if (tempCatStand.CatSit.childCount > 0)
            {
                tempCat = tempCatStand.CatSit.GetChild(0).GetComponent<Cat>();
                if (tempCat != null && tempCat.Level < PlayerPrefsManager.MinLevel)
                {
                    tempCat.IAPUpgradeCat();
                }
                tempCat = null;
            }
            else if (tempCatStand.BoxSit.childCount > 0)
            {
                tempBox = tempCatStand.BoxSit.GetChild(0).GetComponent<Box>();
                if (tempBox != null && tempBox.SpawnLevel < PlayerPrefsManager.MinLevel)
                {
                    tempBox.IAPUpgradeLevel();
                }
                tempBox = null;
            }
        }
        // This refresh runs with CanDoTweenScale true, so the level badge pops.
        CheckBoxLevel();
    }

    //升級生成速度
    private void UpgreadSpawnTime()
    {
        SingletonMono<MusicManager>.Instance.PlaySound(SoundName.NewCat);
        AnimatorLightGroup2.Play("DoLight");

        // Steps the spawn time down 10, 5, 3, 1. Any other value is left as it is.
        switch (PlayerPrefsManager.SpawnTime)
        {
            case 10:
                PlayerPrefsManager.SpawnTime = 5;
                break;
            case 5:
                PlayerPrefsManager.SpawnTime = 3;
                break;
            case 3:
                PlayerPrefsManager.SpawnTime = 1;
                break;
        }
        CheckSpawnTime();
    }

    //確認生成等級資訊
    private void CheckBoxLevel()
    {
        // At level 1 the number is left out, so the title receives empty red color tags.
        string numberLevel = PlayerPrefsManager.MinLevel > 1 ? PlayerPrefsManager.MinLevel.ToString() : string.Empty;

        TextTitle1.text = string.Format(LocaliztionManager.Instance.LocaliztionText(1200001), ("<color=#ff0000>" + numberLevel + "</color>"));

        // From level 10 the buy button and arrow move off-screen and the texts are emptied, so the
        // level can no longer be bought here.
        if (PlayerPrefsManager.MinLevel >= 10)
        {
            RectTransformButtonBuy1.anchoredPosition = Vector2.right * 10000;
            RectTransformArrow1.anchoredPosition = Vector2.right * 10000;
            TextFrom1.text = string.Empty;
            TextTo1.text = string.Empty;
            TextPrice1.text = string.Empty;
        }
        else
        {
            TextFrom1.text = string.Format(LocaliztionManager.Instance.LocaliztionText(1200003), PlayerPrefsManager.MinLevel.ToString());
            TextTo1.text = string.Format(LocaliztionManager.Instance.LocaliztionText(1200003), (PlayerPrefsManager.MinLevel + 1).ToString());
            // For example, MinLevel 3 gives ccbox3 in Stage 1 and ccbox3b in any other stage.
            TextPrice1.text = PurchaserManagerScript.ProductPrice("ccbox" + PlayerPrefsManager.MinLevel.ToString() + (Stage == 1 ? string.Empty : "b"));
        }

        // MinLevel 10 reads index 9. A MinLevel of 0 or above 11 would fall outside the array.
        ImageBadge1.sprite = SpriteBadge[PlayerPrefsManager.MinLevel - 1];

        // A null sprite gets a clear color, so no plain white rectangle shows.
        if (ImageBadge1.sprite == null)
        {
            ImageBadge1.color = Color.clear;
        }
        else
        {
            ImageBadge1.color = Color.white;
        }

        StartCoroutine(DoBadgeTweenScale(RectTransformBadge1));
    }

    //確認生成速度資訊
    private void CheckSpawnTime()
    {
        string badgeCount = string.Empty;
        // Spawn times 10, 5, 3 and 1 map to badge indexes 0 to 3 and title counts empty, 2, 3 and
        // 4. Any other value leaves the sprite unchanged and the count empty.
        switch (PlayerPrefsManager.SpawnTime)
        {
            case 10:
                badgeCount = string.Empty;
                ImageBadge2.sprite = SpriteBadge[0];
                break;
            case 5:
                badgeCount = "2";
                ImageBadge2.sprite = SpriteBadge[1];
                break;
            case 3:
                badgeCount = "3";
                ImageBadge2.sprite = SpriteBadge[2];
                break;
            case 1:
                badgeCount = "4";
                ImageBadge2.sprite = SpriteBadge[3];
                break;
        }

        if (ImageBadge2.sprite == null)
        {
            ImageBadge2.color = Color.clear;
        }
        else
        {
            ImageBadge2.color = Color.white;
        }

        StartCoroutine(DoBadgeTweenScale(RectTransformBadge2));

        TextTitle2.text = string.Format(LocaliztionManager.Instance.LocaliztionText(1200002), ("<color=#ff0000>" + badgeCount + "</color>"));

        // At spawn time 1 or lower there is no faster tier to sell, so the buy button goes
        // off-screen.
        if (PlayerPrefsManager.SpawnTime <= 1)
        {
            RectTransformButtonBuy2.anchoredPosition = Vector2.right * 10000;
            TextContent2.text = string.Empty;
            TextPrice2.text = string.Empty;
        }
        else
        {
            TextContent2.text = LocaliztionManager.Instance.LocaliztionText(1200023);
            string payLevel = string.Empty;
            switch (PlayerPrefsManager.SpawnTime)
            {
                case 10:
                    payLevel = "1";
                    break;
                case 5:
                    payLevel = "2";
                    break;
                case 3:
                    payLevel = "3";
                    break;
            }

            // For example, spawn time 5 in Stage 2 gives ccspeed2b. An unlisted time above 1
            // leaves payLevel empty.
            TextPrice2.text = PurchaserManagerScript.ProductPrice("ccspeed" + (payLevel) + (Stage == 1 ? string.Empty : "b"));
        }
    }

    //沾黏縮放動畫
    private IEnumerator DoBadgeTweenScale(RectTransform rectTransformBadge)
    {
        // The flag is read only once at the start, so a tween that has begun plays to the end even
        // if the screen closes.
        if (!CanDoTweenScale)
        {
            yield break;
        }

        // Grows from zero to 1.3 over 0.6 seconds, then settles to 1.2 over 0.2 seconds. The wait
        // keeps the second tween from starting before the first ends.
        rectTransformBadge.localScale = Vector3.zero;
        rectTransformBadge.DOScale(Vector3.one * 1.3f, 0.6f);
        yield return new WaitForSeconds(0.6f);
        rectTransformBadge.DOScale(Vector3.one * 1.2f, 0.2f);
        yield return new WaitForSeconds(0.2f);
    }
}
