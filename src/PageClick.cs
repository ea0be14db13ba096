/*
 * Wires the main screen's six buttons to one click handler through EventTriggerListener, which
 * compares the clicked object to pick the PopupManager popup to open after a button sound. Other
 * scripts call the public methods to toggle the exclamation marks, to update the double-money
 * countdown display and to swap the shop button sprite. The shop sprite is set once in Start from
 * PlayerPrefsManager.MaxLevel and afterwards changes only when ChangeShopState is called.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 主畫面的按鈕：開啟各介面，並顯示驚嘆號提示、雙倍時間與商店鎖定狀態
/// </summary>
public class PageClick : SingletonMono<PageClick>
{
    [SerializeField]
    private GameObject ButtonOption; //設定按鈕

    [SerializeField]
    private GameObject ButtonPhotoBook; //圖鑑按鈕

    [SerializeField]
    private GameObject ButtonShop; //商店按鈕

    [SerializeField]
    private GameObject ButtonAchievement; //成就按鈕

    [SerializeField]
    private GameObject ButtonUpgrade; //升級按鈕

    [SerializeField]
    private GameObject ButtonDoubleMoney; //雙倍按鈕

    [SerializeField]
    private GameObject ExclamationShop; //商店按鈕上的驚嘆號

    [SerializeField]
    private GameObject ExclamationAchievement; //成就按鈕上的驚嘆號

    [SerializeField]
    private Image ImageButtonShop; //商店按鈕圖片

    [SerializeField]
    private Sprite[] SpriteButtonShop = new Sprite[2]; //0:開放 1:鎖住

    [SerializeField]
    private Image ImageButtonDoubleMoney; //雙倍按鈕圖片

    [SerializeField]
    private Sprite[] SpriteButtonDoubleMoney = new Sprite[2]; //0:未啟動 1:倒數中

    [SerializeField]
    private Text TextDoubleMoneyTime; //雙倍剩餘時間

    private void Start()
    {
        EventTriggerListener.Get(ButtonOption).onClick += OnClickEvent;
        EventTriggerListener.Get(ButtonPhotoBook).onClick += OnClickEvent;
        EventTriggerListener.Get(ButtonShop).onClick += OnClickEvent;
        EventTriggerListener.Get(ButtonAchievement).onClick += OnClickEvent;
        EventTriggerListener.Get(ButtonUpgrade).onClick += OnClickEvent;
        EventTriggerListener.Get(ButtonDoubleMoney).onClick += OnClickEvent;

        // Threshold example: MaxLevel 4 gives false and sprite 1, MaxLevel 5 gives sprite 0; only
        // the sprite changes, and the click handler opens the shop either way.
        ChangeShopState(PlayerPrefsManager.MaxLevel >= 5);
    }

    private void OnClickEvent(GameObject gameObjectClick)
    {
        // Equals on GameObject matches the very same object, so each branch answers exactly one
        // serialized button.
        if (gameObjectClick.Equals(ButtonOption))
        {
            SingletonMono<MusicManager>.Instance.PlaySound(SoundName.Buttons);
            SingletonMono<PopupManager>.Instance.ShowPopupOption();
        }
        else if (gameObjectClick.Equals(ButtonPhotoBook))
        {
            SingletonMono<MusicManager>.Instance.PlaySound(SoundName.Buttons);
            SingletonMono<PopupManager>.Instance.ShowPopupPhotoBook();
        }
        else if (gameObjectClick.Equals(ButtonShop))
        {
            SingletonMono<MusicManager>.Instance.PlaySound(SoundName.Buttons);
            SingletonMono<PopupManager>.Instance.ShowPopupShop();
        }
        else if (gameObjectClick.Equals(ButtonAchievement))
        {
            SingletonMono<MusicManager>.Instance.PlaySound(SoundName.Buttons);
            // The mark is hidden as soon as the popup opens, whether or not a reward is then
            // claimed.
            ExclamationAchievement.SetActive(false);
            SingletonMono<PopupManager>.Instance.ShowPopupAchievement();
        }
        else if (gameObjectClick.Equals(ButtonUpgrade))
        {
            SingletonMono<MusicManager>.Instance.PlaySound(SoundName.Buttons);
            SingletonMono<PopupManager>.Instance.ShowPopupUpgradeBox();
        }
        else if (gameObjectClick.Equals(ButtonDoubleMoney))
        {
            SingletonMono<MusicManager>.Instance.PlaySound(SoundName.Buttons);
            SingletonMono<PopupManager>.Instance.ShowPopupDoubleMoney();
        }
    }

    //成就有可領取的獎勵
    public void ShowExclamationAchievement()
    {
        ExclamationAchievement.SetActive(true);
    }

    //商店有新東西(免費禮物或新解鎖的貓)
    public void ShowExclamationShop()
    {
        ExclamationShop.SetActive(true);
    }

    public void HideExclamationShop()
    {
        ExclamationShop.SetActive(false);
    }

    //雙倍時間：倒數中顯示剩餘時間，結束後恢復原樣
    public void ChangeDoubleMoneyState(int seconds)
    {
        // Example: 90 shows sprite 1 and SystemTools.TimeString(90); 0 or any negative value
        // restores sprite 0 and clears the text.
        if (seconds > 0)
        {
            ImageButtonDoubleMoney.sprite = SpriteButtonDoubleMoney[1];
            TextDoubleMoneyTime.text = SystemTools.TimeString(seconds);
        }
        else
        {
            ImageButtonDoubleMoney.sprite = SpriteButtonDoubleMoney[0];
            TextDoubleMoneyTime.text = string.Empty;
        }
    }

    //商店按鈕是否開放(貓咪達到5級)
    public void ChangeShopState(bool isOpen)
    {
        // True picks index 0, false picks index 1, so SpriteButtonShop needs both entries.
        ImageButtonShop.sprite = SpriteButtonShop[isOpen ? 0 : 1];
    }
}
