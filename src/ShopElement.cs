/*
 * Drives one shop entry for a cat level. SetShopElement fixes its level, sprite and price, and
 * ClickBuy spends in-game money to put a box of that level on the first empty stand. The price
 * starts at CatManager's cost for the level and scene and grows 13 percent per earlier purchase.
 * Every State assignment redraws the entry through CheckState. Each frame, Update re-picks CanBuy
 * or MoneyNotEnough from the player's money unless the entry is locked.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class ShopElement : MonoBehaviour//商店中每隻貓咪的初始化控制
{
    [SerializeField]
    private GameObject BoxPrefab;

    [SerializeField]
    private RectTransform ImageButtonLockRectTransform;

    [SerializeField]
    private RectTransform ButtonBuyRectTransform;

    [SerializeField]
    private Image ImageButtonBuy;

    [SerializeField]
    private Button ButtonBuy;

    [SerializeField]
    private Image ImageCat;

    [SerializeField]
    private Sprite[] SpriteButtonBuy = new Sprite[2];

    [SerializeField]
    private Sprite SpriteUnknown;

    [SerializeField]
    private RectTransform ImageCatRectTransform;

    [SerializeField]
    private Text TextName;

    [SerializeField]
    private Text TextCost;

    private int Level; //等級

    private float cost;

    /// <summary>
    /// Every assignment also rewrites TextCost, so a compound update such as Cost *= 1.13f
    /// refreshes the label.
    /// </summary>
    private float Cost//價格
    {
        get
        {
            return cost;
        }
        set
        {
            cost = value;
            TextCost.text = SystemTools.ToUnitString(cost);
        }
    }

    private ShopElementState state;

    /// <summary>
    /// Every assignment, even of the same value, runs CheckState. The per-frame assignment in
    /// Update therefore redraws the entry every frame.
    /// </summary>
    private ShopElementState State//商店狀態
    {
        get
        {
            return state;
        }
        set
        {
            state = value;
            CheckState(state);
        }
    }

    private Sprite SpriteCat; //貓咪圖片

    private void Start()
    {
        CheckState(State);
    }

    //更改購買的狀態
    private void Update()
    {
        // This check keeps Update from unlocking an entry. Only SetShopState moves it out of Lock.
        if (State == ShopElementState.Lock)
            return;

        if (PlayerPrefsManager.Money < Cost)
        {
            State = ShopElementState.MoneyNotEnough;
        }
        else
        {
            State = ShopElementState.CanBuy;
        }
    }

    //設置初始化數值
    public void SetShopElement(int level, int buyTimes, Sprite catSprite)
    {
        Level = level;
        Cost = CatManager.Instance.Cost(level, SceneManager.GetActiveScene().buildIndex);

        // Replays past purchases so the price matches the count. For example, a base cost of 100
        // with buyTimes 2 becomes 100 × 1.13 × 1.13 = 127.69.
        for (int i = 1; i <= buyTimes; i++)
        {
            Cost *= 1.13f;
        }

        // A null sprite keeps the previous SpriteCat, which CheckState shows in the buyable
        // states.
        if (catSprite != null)
        {
            ImageCat.sprite = catSprite;
            SpriteCat = catSprite;
        }
    }

    //設置商店圖標狀態
    public void SetShopState(ShopElementState shopElementState)
    {
        State = shopElementState;
    }

    //購買貓咪
    public void ClickBuy()
    {
        if (State != ShopElementState.CanBuy)
            return;

        // The free-stand check comes before any spending, so a full board costs nothing and shows
        // the not-enough-land popup.
        if (!SpawnBox.Instance.CheckStandHasEmpty())//檢測此關是否有空房並且決定是否購買
        {
            SingletonMono<PopupManager>.Instance.ShowPopupNotEnoughLand();
            return;
        }

        SingletonMono<MusicManager>.Instance.PlaySound(SoundName.ShopButtons);

        CloneBox(Level);
        SingletonMono<GameInfo>.Instance.Money -= Cost;
        // The array is copied out, changed and assigned back so the property setter receives it.
        // Slot Level - 2 means level 2 uses slot 0, and level 1 would be out of range.
        var buyTimes = PlayerPrefsManager.BuyTimes;
        buyTimes[Level - 2]++;
        PlayerPrefsManager.BuyTimes = buyTimes;
        PlayerPrefsManager.BuyCatsTimes++;
        PopupAchievement.Instance.AddBuyCats();
        // Uses the same 13 percent step as SetShopElement, so the price matches a rebuild from the
        // new buy count.
        Cost *= 1.13f;

        if (PlayerPrefsManager.Money < Cost)
        {
            State = ShopElementState.MoneyNotEnough;
        }
        else
        {
            State = ShopElementState.CanBuy;
        }
    }

    //產生新的貓咪箱子
    public void CloneBox(int level)
    {
        // Takes the first stand whose cat and box slots are both empty, places one box, saves and
        // stops. With no empty stand nothing happens, which ClickBuy rules out beforehand.
        for (int i = 0; i < SingletonMono<CatObjectGroup>.Instance.CatStandList.Count; i++)//找出沒有貓咪也沒有箱子的空位
        {
            if (SingletonMono<CatObjectGroup>.Instance.CatStandList[i].CatSit.childCount <= 0 && SingletonMono<CatObjectGroup>.Instance.CatStandList[i].BoxSit.childCount <= 0)
            {
                GameObject newBox = Instantiate(BoxPrefab);
                newBox.GetComponent<Box>().SetBoxData(0, level, SingletonMono<CatObjectGroup>.Instance.CatStandList[i].BoxSit, SingletonMono<CatObjectGroup>.Instance.CatStandList[i].CatSit);
                SingletonMono<CatObjectGroup>.Instance.SaveGroupState();
                break;
            }
        }
    }

    //確認商店圖標狀態
    private void CheckState(ShopElementState shopElementState)
    {
        switch (shopElementState)
        {
            // Lock moves the buy button to x 1000, shows the lock at x 250 and hides the cat's art
            // and name. The other two states reverse those positions and differ only in the button
            // sprite and whether ButtonBuy is enabled.
            case ShopElementState.Lock:
                ButtonBuyRectTransform.anchoredPosition = Vector2.right * 1000;
                ImageButtonLockRectTransform.anchoredPosition = Vector2.right * 250;
                ImageCat.sprite = SpriteUnknown;
                ImageCat.SetNativeSize();
                TextName.text = "?????";
                break;
            case ShopElementState.CanBuy:
                ButtonBuyRectTransform.anchoredPosition = Vector2.right * 250;
                ImageButtonLockRectTransform.anchoredPosition = Vector2.right * 1000;
                ImageButtonBuy.sprite = SpriteButtonBuy[0];
                ButtonBuy.enabled = true;
                ImageCat.sprite = SpriteCat;
                ImageCatRectTransform.sizeDelta = Vector2.one * 330;
                TextName.text = CatManager.Instance.Name(Level, SceneManager.GetActiveScene().buildIndex);
                break;
            case ShopElementState.MoneyNotEnough:
                ButtonBuyRectTransform.anchoredPosition = Vector2.right * 250;
                ImageButtonLockRectTransform.anchoredPosition = Vector2.right * 1000;
                ImageButtonBuy.sprite = SpriteButtonBuy[1];
                ButtonBuy.enabled = false;
                ImageCat.sprite = SpriteCat;
                ImageCatRectTransform.sizeDelta = Vector2.one * 330;
                TextName.text = CatManager.Instance.Name(Level, SceneManager.GetActiveScene().buildIndex);
                break;
        }
    }
}
