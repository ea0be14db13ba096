/*
 * Builds the cat shop list and runs the timed free-gift button. Start clones the template element
 * once per cat level from 2 up to 35 (build index 1) or 25 (any other scene). It gives each clone
 * its level, sprite and saved buy count, then marks elements buyable from the player's MaxLevel.
 * ShowShop and the timer callbacks SetTextTime and CheckButtonState switch the gift button between
 * locked, counting down and ready. Awake publishes the component through the static Instance.
 * Opening and closing also move the money canvas between the "Popup" and "UI" sorting layers.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class PopupShop : Popup
{
    [SerializeField] private GameObject ShopElementGameObject;
    [SerializeField] private RectTransform ScrollViewContent;
    [SerializeField] private GameObject BoxPrefab;
    [SerializeField] private GameObject ButtonGift;
    [SerializeField] private Image ImageButtonGift;
    [SerializeField] private Button ButtonGiftScript;
    [SerializeField] private Sprite[] SpriteButtonGift = new Sprite[2];
    [SerializeField] private Text TextTime;
    [SerializeField] private RectTransform RectTransformLock;
    [SerializeField] private RectTransform RectTransformTextTime;
    [SerializeField] private GameObject ButtonClose;
    [SerializeField] private List<ShopElement> ShopElementList = new List<ShopElement>();
    [SerializeField] private RectTransform RectTransformLight;
    [SerializeField] private Canvas CanvasMoneyGroup;

    /// <summary>
    /// Index of the next element CheckLevelUnlcok will make buyable; it advances once per
    /// qualifying level.
    /// </summary>
    private int UnlcokIndex = 0;
    private static PopupShop instance = null;

    public static PopupShop Instance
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

    void Awake()
    {
        instance = this;
    }

    // Start is called before the first frame update
    private void Start()
    {
        AddClickEvent(ButtonGift, OnClickEvent);
        AddClickEvent(ButtonClose, OnClickEvent);
        SpawnShopElement();
        SetShpElementData();
        CheckLevelUnlcok();
    }

    private void SpawnShopElement()
    {
        GameObject SpawnObject = null;
        int CircleCount = (SceneManager.GetActiveScene().buildIndex == 1) ? 35 : 25;
        // The loop runs for i = 2..CircleCount, so it adds 34 clones when CircleCount is 35,
        // appended after any elements already in the serialized list. The template itself is then
        // hidden.
        for (int i = 2; i <= CircleCount; i++)
        {
            SpawnObject = Instantiate(ShopElementGameObject);
            SpawnObject.transform.SetParent(ScrollViewContent, false);
            ShopElementList.Add(SpawnObject.GetComponent<ShopElement>());
        }
        ShopElementGameObject.SetActive(false);
    }

    private void SetShpElementData()
    {
        List<int> tempList = new List<int>(new int[ShopElementList.Count]);
        // If the saved buy counts are shorter than the element list, they are replaced with an
        // all-zero list of matching length. This keeps BuyTimes[i] in range below.
        if (PlayerPrefsManager.BuyTimes.Count < ShopElementList.Count)
            PlayerPrefsManager.BuyTimes = tempList;

        for (int i = 0; i < ShopElementList.Count; i++)
        {
            // Element i shows cat level i + 2, so index 0 is level 2.
            ShopElementList[i].SetShopElement(i + 2, PlayerPrefsManager.BuyTimes[i],
                SingletonMono<AllCatSprite>.Instance.GetCatSprite(i + 2));
        }
    }

    private void CheckLevelUnlcok()
    {
        if (PlayerPrefsManager.MaxLevel < 5)
            return;
        // Each level from 5 up to MaxLevel (capped at 40), except 7 and 11, unlocks the next
        // element. For example, MaxLevel 8 gives levels 5, 6 and 8, so elements 0, 1 and 2 become
        // CanBuy and UnlcokIndex ends at 3.
        for (int i = 5; i <= PlayerPrefsManager.MaxLevel; i++)
        {
            if (i > 40)
                break;
            if (i != 7 && i != 11)
                UnlockShopElement();
        }
    }

    private void UnlockShopElement()
    {
        ShopElementList[UnlcokIndex].SetShopState(ShopElementState.CanBuy);
        UnlcokIndex++;
    }

    /// <summary>
    /// Recounts from element 0 on every call with the same skip rule as CheckLevelUnlcok. Repeated
    /// calls set the same elements again, and UnlcokIndex is not touched.
    /// </summary>
    public void UnlockShopElement(int level)
    {
        int tempIndex = 0;
        for (int i = 5; i <= level; i++)
        {
            if (i != 7 && i != 11)
            {
                ShopElementList[tempIndex].SetShopState(ShopElementState.CanBuy);
                tempIndex++;
            }
        }
    }

    public void ShowShop()
    {
        MoveInScreen();
        // The gift button needs Level 3 or more. The shop exclamation is hidden while a gift
        // countdown is running or the level is still too low.
        CheckPlayerLevel(PlayerPrefsManager.Level >= 3);
        if (PlayerPrefsManager.FreeGiftTime != 0 || PlayerPrefsManager.Level < 3)
            SingletonMono<PageClick>.Instance.HideExclamationShop();
        CanvasMoneyGroup.overrideSorting = true;
        CanvasMoneyGroup.sortingLayerName = "Popup";
    }

    /// <summary>
    /// When the level is too low, only the lock shows; otherwise the timer text and light show.
    /// While FreeGiftTime is positive the button look is left for CheckButtonState to set.
    /// </summary>
    private void CheckPlayerLevel(bool isLevelEnough)
    {
        RectTransformLock.anchoredPosition = (isLevelEnough) ? Vector2.right * 10000 : Vector2.zero;
        RectTransformTextTime.anchoredPosition = (isLevelEnough) ? Vector2.zero : Vector2.right * 10000;
        RectTransformLight.anchoredPosition = (isLevelEnough) ? Vector2.zero : Vector2.right * 10000;
        if (PlayerPrefsManager.FreeGiftTime > 0)
            return;
        ImageButtonGift.sprite = SpriteButtonGift[(isLevelEnough) ? 0 : 1];
        ImageButtonGift.raycastTarget = isLevelEnough;
        ButtonGiftScript.enabled = isLevelEnough;
    }

    public void SetTextTime(int time)
    {
        // A positive time shows formatted via SystemTools.TimeString. Zero or less shows localized
        // text 1000009.
        TextTime.text = (time > 0) ? SystemTools.TimeString(time) : Singleton<LocaliztionManager>.Instance.LocaliztionText(1000009);
    }

    public void CheckButtonState(int time)
    {
        // Sprite 0 with clicks enabled and the light shown means ready; sprite 1 with clicks
        // disabled means the countdown is running.
        ImageButtonGift.sprite = SpriteButtonGift[(time > 0) ? 1 : 0];
        ImageButtonGift.raycastTarget = time <= 0;
        ButtonGiftScript.enabled = time <= 0;
        RectTransformLight.anchoredPosition = (time <= 0) ? Vector2.zero : Vector2.right * 10000;
    }

    private void OnClickEvent(GameObject gameObjectClick)
    {
        if (gameObjectClick.Equals(ButtonGift))
        {
            // Clicks during a running countdown are ignored without sound.
            if (PlayerPrefsManager.FreeGiftTime > 0)
                return;
            SingletonMono<MusicManager>.Instance.PlaySound(SoundName.Buttons);
            // A box is given only when some stand is empty. Otherwise the not-enough-land popup
            // opens and the countdown is not started.
            if (SpawnBox.Instance.CheckStandHasEmpty())
            {
                if (SpawnBox.Instance.CheckStandHasEmpty())
                {
                    CloneBox();
                    SingletonMono<GameSystem>.Instance.StartFreeGiftTime();
                }
                else
                {
                    SingletonMono<PopupManager>.Instance.ShowPopupNotEnoughLand();
                }
            }
            else
            {
                SingletonMono<PopupManager>.Instance.ShowPopupNotEnoughLand();
            }
        }
        else if (gameObjectClick.Equals(ButtonClose))
        {
            SingletonMono<MusicManager>.Instance.PlaySound(SoundName.Buttons);
            CanvasMoneyGroup.overrideSorting = false;
            CanvasMoneyGroup.sortingLayerName = "UI";
            MoveOutScreen();
        }
    }

    private void CloneBox()
    {
        // Uses the first stand whose cat and box slots both have no children, then saves the group
        // state and stops, so one click places at most one box.
        for (int i = 0; i < SingletonMono<CatObjectGroup>.Instance.CatStandList.Count; i++)
        {
            if (SingletonMono<CatObjectGroup>.Instance.CatStandList[i].CatSit.childCount <= 0 &&
                SingletonMono<CatObjectGroup>.Instance.CatStandList[i].BoxSit.childCount <= 0)
            {
                GameObject SpawnObject = Instantiate(BoxPrefab);
                SpawnObject.GetComponent<Box>().SetBoxData(2, 1,
                    SingletonMono<CatObjectGroup>.Instance.CatStandList[i].BoxSit,
                    SingletonMono<CatObjectGroup>.Instance.CatStandList[i].CatSit);
                SingletonMono<CatObjectGroup>.Instance.SaveGroupState();
                break;
            }
        }
    }
}
