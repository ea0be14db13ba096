// Stands in for the popups of the stage scene file: each popup is named after its class and keeps
// its own objects under its MainGroup, which starts inactive as a closed popup's does.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using static Scene;

public class PopupScene
{
    private readonly RectTransform canvas;
    private readonly GameObject box;
    private readonly GameObject cat;
    private readonly GameObject particle;
    private readonly PurchaserManager purchaser;
    private Transform group;

    public PopupScene(RectTransform canvas, GameObject box, GameObject cat, GameObject particle, PurchaserManager purchaser)
    {
        this.canvas = canvas;
        this.box = box;
        this.cat = cat;
        this.particle = particle;
        this.purchaser = purchaser;
    }

    /// <summary>A popup object with its inactive MainGroup; later parts go under that group.</summary>
    private T Popup<T>(string name = null) where T : Popup
    {
        RectTransform root = Ui(name ?? typeof(T).Name, canvas);
        T popup = Add<T>(root.gameObject);
        group = Inactive(Ui("MainGroup", root).gameObject).transform;
        Set(popup, "MainGroup", group.gameObject);
        Set(popup, "ThisRectTransform", root);
        return popup;
    }

    private GameObject Button(object popup, string field)
    {
        GameObject button = Scene.Button(field, group);
        Set(popup, field, button);
        return button;
    }

    private Text Text(object popup, string field, Transform parent = null)
    {
        Text text = Scene.Text(field, parent ?? group);
        Set(popup, field, text);
        return text;
    }

    private Image Image(object popup, string field, Transform parent = null)
    {
        Image image = Scene.Image(field, parent ?? group, field);
        Set(popup, field, image);
        return image;
    }

    private RectTransform Rect(object popup, string field, Transform parent = null)
    {
        RectTransform rect = Ui(field, parent ?? group);
        Set(popup, field, rect);
        return rect;
    }

    private static Sprite[] Titles(string name)
    {
        return new[] { "EN", "ES", "ZH_TW", "ZH_CH", "JA", "DE", "FR", "IT" }.Select(l => Sprite(name + "_" + l)).ToArray();
    }

    /// <summary>A popup whose objects are only buttons; the last name may be the object's name.</summary>
    public T Buttons<T>(params string[] buttons) where T : Popup
    {
        string name = buttons.Length > 1 && buttons[buttons.Length - 1].StartsWith("Popup") ? buttons[buttons.Length - 1] : null;
        T popup = Popup<T>(name);
        foreach (string button in buttons.Where(b => b != name))
            Button(popup, button);
        return popup;
    }

    public PopupOption Option()
    {
        PopupOption popup = Popup<PopupOption>();
        Set(popup, "ImageBGM", Button(popup, "ButtonBGM").GetComponent<Image>());
        Set(popup, "ImageSound", Button(popup, "ButtonSound").GetComponent<Image>());
        Set(popup, "SpriteBGM", new[] { Sprite("BGMOn"), Sprite("BGMOff") });
        Set(popup, "SpriteSound", new[] { Sprite("SoundOn"), Sprite("SoundOff") });
        Button(popup, "ButtonRestorePurchase");
        Button(popup, "ButtonX");
        Set(popup, "PurchaserManagerScript", purchaser);
        return popup;
    }

    public PopupPhotoBook PhotoBook()
    {
        PopupPhotoBook popup = Popup<PopupPhotoBook>();
        Button(popup, "ButtonNext");
        Button(popup, "ButtonBack");
        Button(popup, "CloseButton");
        Material notDiscovered = Material("CatNotDiscover");
        Set(popup, "PhotoElementList", Enumerable.Range(0, 10).Select(i =>
        {
            GameObject back = Scene.Button("PhotoElement", group);
            PhotoElement element = Add<PhotoElement>(back);
            Set(element, "ElementBack", back);
            Set(element, "TextNum", Scene.Text("TextNum", back.transform));
            Set(element, "ImageCatIcon", Scene.Image("ImageCatIcon", back.transform));
            Set(element, "CatNotDiscoverMaterial", notDiscovered);
            return element;
        }).ToArray());
        return popup;
    }

    public PopupSharePhoto SharePhoto()
    {
        PopupSharePhoto popup = Popup<PopupSharePhoto>();
        Image(popup, "ImageCatIcon");
        Text(popup, "TextName");
        Rect(popup, "ImageLogoRectTransform");
        Button(popup, "ButtonShare");
        Set(popup, "ButtonCloseRectTransform", Button(popup, "ButtonClose").transform);
        return popup;
    }

    public PopupShop Shop(Canvas moneyCanvas)
    {
        PopupShop popup = Popup<PopupShop>();
        RectTransform content = Rect(popup, "ScrollViewContent");
        GameObject element = Scene.Button("ShopElement", content);
        ShopElement script = Add<ShopElement>(element);
        Set(script, "BoxPrefab", box);
        Set(script, "ImageButtonLockRectTransform", Scene.Image("ImageButtonLock", element.transform, "Lock").transform);
        GameObject buy = Scene.Button("ButtonBuy", element.transform);
        Set(script, "ButtonBuyRectTransform", buy.transform);
        Set(script, "ImageButtonBuy", buy.GetComponent<Image>());
        UnityEngine.UI.Button buyButton = Add<UnityEngine.UI.Button>(buy);
        buyButton.onClick.AddPersistentListener(script, "ClickBuy");
        Set(script, "ButtonBuy", buyButton);
        Image catImage = Scene.Image("ImageCat", element.transform);
        Set(script, "ImageCat", catImage);
        Set(script, "ImageCatRectTransform", catImage.transform);
        Set(script, "SpriteButtonBuy", new[] { Sprite("ButtonBuy"), Sprite("ButtonBuyDisabled") });
        Set(script, "SpriteUnknown", Sprite("CatUnknown"));
        Set(script, "TextName", Scene.Text("TextName", element.transform));
        Set(script, "TextCost", Scene.Text("TextCost", buy.transform));
        Set(popup, "ShopElementGameObject", element);
        Set(popup, "BoxPrefab", box);
        GameObject gift = Button(popup, "ButtonGift");
        Set(popup, "ImageButtonGift", gift.GetComponent<Image>());
        Set(popup, "ButtonGiftScript", Add<UnityEngine.UI.Button>(gift));
        Set(popup, "SpriteButtonGift", new[] { Sprite("ButtonGift"), Sprite("ButtonGiftWaiting") });
        Text(popup, "TextTime", Rect(popup, "RectTransformTextTime", gift.transform));
        Set(popup, "RectTransformLock", Scene.Image("ImageLock", gift.transform, "Lock").transform);
        Set(popup, "RectTransformLight", Scene.Image("ImageLight", gift.transform, "Light").transform);
        Button(popup, "ButtonClose");
        Set(popup, "CanvasMoneyGroup", moneyCanvas);
        return popup;
    }

    public PopupAchievement Achievement()
    {
        PopupAchievement popup = Popup<PopupAchievement>();
        Button(popup, "ButtonClose");
        Material singleColor = Material("TrophySingleColor");
        Set(popup, "AchievementElementList", Enumerable.Range(0, 6).Select(i =>
        {
            RectTransform element = Ui("AchievementElement", group);
            AchievementElement script = Add<AchievementElement>(element.gameObject);
            Set(script, "ImageTrophy", Scene.Image("ImageTrophy", element));
            Set(script, "TrophySprite", Sprites("Trophy", 4));
            Set(script, "MaterialTrophySingleColor", singleColor);
            Set(script, "SliderProgress", Add<Slider>(Ui("SliderProgress", element).gameObject));
            Set(script, "TextProgress", Scene.Text("TextProgress", element));
            Set(script, "TextName", Scene.Text("TextName", element));
            Set(script, "TextInfo", Scene.Text("TextInfo", element));
            GameObject reward = Scene.Button("ButtonReward", element);
            Set(script, "ButtonReward", reward);
            Set(script, "ImageButtonReward", reward.GetComponent<Image>());
            Set(script, "ButtonRewardScript", Add<UnityEngine.UI.Button>(reward));
            Set(script, "SpriteButtonReward", new[] { Sprite("ButtonReward"), Sprite("ButtonRewardDisabled") });
            Set(script, "TextGet", Scene.Text("TextGet", reward.transform));
            return script;
        }).ToArray());
        return popup;
    }

    public PopupUpgradeBox UpgradeBox()
    {
        PopupUpgradeBox popup = Popup<PopupUpgradeBox>();
        Set(popup, "SpriteBadge", Sprites("Badge", 11));
        Set(popup, "PurchaserManagerScript", purchaser);
        foreach (int n in new[] { 1, 2 })
        {
            Set(popup, "RectTransformButtonBuy" + n, Button(popup, "ButtonBuy" + n).transform);
            Set(popup, "RectTransformBadge" + n, Image(popup, "ImageBadge" + n).transform);
            Text(popup, "TextTitle" + n);
            Text(popup, "TextPrice" + n);
            Set(popup, "AnimatorLightGroup" + n, Add<Animator>(Ui("LightGroup" + n, group).gameObject));
        }
        Text(popup, "TextFrom1");
        Text(popup, "TextTo1");
        Rect(popup, "RectTransformArrow1");
        Text(popup, "TextContent2");
        Button(popup, "ButtonClose");
        return popup;
    }

    public PopupDoubleMoney DoubleMoney()
    {
        PopupDoubleMoney popup = Popup<PopupDoubleMoney>();
        GameObject doIt = Button(popup, "ButtonDoIt");
        Set(popup, "ImageButtonDoIt", doIt.GetComponent<Image>());
        Set(popup, "SpriteButtonDoIt", new[] { Sprite("ButtonDoIt"), Sprite("ButtonDoItRunning") });
        Set(popup, "ButtonDoItScript", Add<UnityEngine.UI.Button>(doIt));
        Button(popup, "ButtonClose");
        Text(popup, "TextRemainTime");
        Set(popup, "SliderTime", Add<Slider>(Ui("SliderTime", group).gameObject));
        Set(popup, "RectTransformLight", Scene.Image("ImageLight", group, "Light").transform);
        return popup;
    }

    public PopupNewCat NewCat()
    {
        PopupNewCat popup = Popup<PopupNewCat>();
        Image(popup, "ImageCat");
        Text(popup, "TextName");
        Button(popup, "ButtonClose");
        Image(popup, "ImageTitle");
        Set(popup, "SpriteTitle", Titles("TitleNewCat"));
        return popup;
    }

    public PopupBackEarn BackEarn()
    {
        PopupBackEarn popup = Popup<PopupBackEarn>();
        Button(popup, "ButtonWatch");
        Text(popup, "TextGet");
        Button(popup, "ButtonClose");
        Image(popup, "ImageTitle");
        Set(popup, "SpriteTitle", Titles("TitleBackEarn"));
        return popup;
    }

    public PopupBackEarnDoubleTips BackEarnDoubleTips()
    {
        PopupBackEarnDoubleTips popup = Popup<PopupBackEarnDoubleTips>();
        Text(popup, "TextGet");
        Button(popup, "ButtonClose");
        return popup;
    }

    public PopupSlotBox SlotBox()
    {
        PopupSlotBox popup = Popup<PopupSlotBox>();
        Set(popup, "CatPrefab", cat);
        Set(popup, "ButtonUpgradeRectTransform", Button(popup, "ButtonUpgrade").transform);
        Text(popup, "TextAsk");
        RectTransform award = Rect(popup, "AwardCatRectTransform");
        Image(popup, "ImageCatIcon", award);
        Text(popup, "TextCatName");
        Image slot = Scene.Image("ImageSlotCat", group, "SlotCat");
        Set(popup, "ImageSlotCatRectTransform", slot.transform);
        Set(popup, "AnimatorImageSlotCat", Add<Animator>(slot.gameObject));
        Set(popup, "ButtonXRectTransform", Button(popup, "ButtonClose").transform);
        Set(popup, "SpriteTitleSurprise", Titles("TitleSurprise"));
        Set(popup, "SpriteTitleGift", Titles("TitleGift"));
        Set(popup, "ParitcleOpenBox", particle);
        Image(popup, "ImageTitle");
        return popup;
    }

    public PopupTutorial Tutorial(params GameObject[] hidden)
    {
        PopupTutorial popup = Popup<PopupTutorial>();
        Set(popup, "BoxPrefab", box);
        Set(popup, "ImageBackStackRectTransform", Scene.Image("ImageBackStack", group, "BackStack").transform);
        Set(popup, "ImageTutorialBackRectTransform", Image(popup, "ImageTutorialBack").transform);
        Set(popup, "SpriteTutorialBack", Sprites("TutorialBack", 4));
        Text(popup, "TextInfo");
        foreach (string click in new[] { "ButtonNext", "ImageClickStep2", "ImageClickStep3", "ImageClickStep5" })
            Set(popup, click + "RectTransform", Button(popup, click).transform);
        Image hand = Scene.Image("ImageHand", group, "Hand");
        Set(popup, "ImageHandRectTransform", hand.transform);
        Set(popup, "ImageHandAnimator", Add<Animator>(hand.gameObject));
        string[] fields = { "BottomLeftGroup", "BottomRightGroup", "TopCenterGroup", "ButtonUpgrade", "ButtonSpawnBox", "CenterGrayBack1", "CenterGrayBack2" };
        for (int i = 0; i < fields.Length; i++)
            Set(popup, fields[i], hidden[i]);
        return popup;
    }
}
