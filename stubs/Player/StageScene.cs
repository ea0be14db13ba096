// Stands in for the stage scene file (scene 1): every object that the scripts reference, with
// their serialized fields set, and the prefabs that they instantiate.
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using static Scene;

public static class StageScene
{
    public static void Build()
    {
        // ---- world ----
        GameObject cameraObject = Go("Main Camera");
        cameraObject.transform.position = new Vector3(0, 0, -10);
        Camera camera = Add<Camera>(cameraObject);
        camera.orthographicSize = 10;

        GameObject background = Go("Background");
        Add<SpriteRenderer>(background).sprite = Sprite("Background");
        CheckBackground checkBackground = Add<CheckBackground>(background);
        Set(checkBackground, "ThisTransform", background.transform);
        Set(checkBackground, "MainCamera", camera);

        GameObject groupObject = Go("CatObjectGroup");
        GameObject board = Go("Board", groupObject.transform);
        SpriteRenderer boardRenderer = Add<SpriteRenderer>(board);
        boardRenderer.sprite = Sprite("Board");
        boardRenderer.size = new Vector2(11.5f, 2);

        // ---- prefabs ----
        GameObject particle = Prefab("ParticleOpenBox");
        Add<FuseLight>(particle); // ends itself, as the particle's stop action would
        GameObject fuseLight = Prefab("FuseLight");
        Add<FuseLight>(fuseLight);
        GameObject lightSpray = Prefab("LightSpray");
        Add<Animator>(lightSpray);

        GameObject moneyEarn = new GameObject("MoneyEarn", typeof(RectTransform));
        MoneyEarn moneyEarnScript = Add<MoneyEarn>(moneyEarn);
        Set(moneyEarnScript, "ThisRectTransform", moneyEarn.transform);
        Set(moneyEarnScript, "ImageMoney", Image("ImageMoney", moneyEarn.transform, "Money"));
        Set(moneyEarnScript, "TextEarn", Text("TextEarn", moneyEarn.transform));
        Set(moneyEarnScript, "MoveDistance", 100f);
        Set(moneyEarnScript, "TweenTime", 0.5f);
        Engine.MakePrefab(moneyEarn);

        GameObject cat = Prefab("Cat");
        Cat catScript = Add<Cat>(cat);
        Set(catScript, "CatTransform", cat.transform);
        Set(catScript, "CatAnimator", Add<Animator>(cat));
        SpriteRenderer catRenderer = Add<SpriteRenderer>(cat);
        catRenderer.sortingLayerName = "Cat";
        Set(catScript, "CatSpriteRenderer", catRenderer);
        Set(catScript, "MoneyEarnPrefab", moneyEarn);
        Set(catScript, "FuseLightPrefab", fuseLight);

        GameObject box = Prefab("Box");
        Box boxScript = Add<Box>(box);
        Set(boxScript, "BoxTransform", box.transform);
        Set(boxScript, "BoxSpriteRenderer", Add<SpriteRenderer>(box));
        Set(boxScript, "CatPrefab", cat);
        Set(boxScript, "BoxSprite", new[] { Sprite("BoxBronze"), Sprite("BoxSilver"), Sprite("BoxGold") });
        Set(boxScript, "ParitcleOpenBox", particle);

        GameObject[] stands = Enumerable.Range(0, 9).Select(CatStandPrefab).ToArray();

        CatObjectGroup group = Add<CatObjectGroup>(groupObject);
        Set(group, "ThisTransform", groupObject.transform);
        Set(group, "CatPrefab", cat);
        Set(group, "BoxPrefab", box);
        Set(group, "MainCamera", camera);
        Set(group, "BoardTransform", board.transform);
        Set(group, "BoardSpriteRenderer", boardRenderer);
        Set(group, "CatStandPrefab", stands);

        AllCatSprite allCatSprite = Add<AllCatSprite>(Go("AllCatSprite"));
        Set(allCatSprite, "CatSprite", Enumerable.Range(1, 40).Select(i => Sprite("Cat" + i)).ToArray());

        Music();
        Add<AdsManager>(Go("AdsManager"));
        PurchaserManager purchaser = Add<PurchaserManager>(Go("PurchaserManager"));

        // ---- main screen ----
        GameObject canvasObject = new GameObject("Canvas", typeof(RectTransform));
        RectTransform canvas = (RectTransform)canvasObject.transform;
        canvas.sizeDelta = new Vector2(1080, 1920);
        Add<Canvas>(canvasObject);

        RectTransform top = Ui("TopCenterGroup", canvas);
        Canvas moneyCanvas = Add<Canvas>(top.gameObject);
        GameInfo gameInfo = Add<GameInfo>(Go("GameInfo"));
        Set(gameInfo, "TextLevel", Text("TextLevel", top));
        Set(gameInfo, "TextExpLeft", Text("TextExpLeft", top));
        Set(gameInfo, "TextExpMid", Text("TextExpMid", top));
        Set(gameInfo, "TextExpRight", Text("TextExpRight", top));
        Set(gameInfo, "SliderExp", Add<Slider>(Ui("SliderExp", top).gameObject));
        Set(gameInfo, "RectTransformExpIconStar", Image("ImageExpIconStar", top, "ExpIconStar").transform);
        Set(gameInfo, "TextMoney", Text("TextMoney", top));
        Set(gameInfo, "TextMoneyEarn", Text("TextMoneyEarn", top));
        Set(gameInfo, "LightSprayPrefab", lightSpray);

        RectTransform left = Ui("BottomLeftGroup", canvas);
        RectTransform right = Ui("BottomRightGroup", canvas);
        PageClick pageClick = Add<PageClick>(Go("PageClick"));
        Set(pageClick, "ButtonOption", Button("ButtonOption", left));
        Set(pageClick, "ButtonPhotoBook", Button("ButtonPhotoBook", left));
        GameObject buttonAchievement = Button("ButtonAchievement", left);
        Set(pageClick, "ButtonAchievement", buttonAchievement);
        Set(pageClick, "ExclamationAchievement", Inactive(Button("Exclamation", buttonAchievement.transform)));
        GameObject buttonShop = Button("ButtonShop", right);
        Set(pageClick, "ButtonShop", buttonShop);
        Set(pageClick, "ImageButtonShop", buttonShop.GetComponent<Image>());
        Set(pageClick, "SpriteButtonShop", new[] { Sprite("ButtonShop"), Sprite("ButtonShopLocked") });
        Set(pageClick, "ExclamationShop", Inactive(Button("Exclamation", buttonShop.transform)));
        GameObject buttonDouble = Button("ButtonDoubleMoney", right);
        Set(pageClick, "ButtonDoubleMoney", buttonDouble);
        Set(pageClick, "ImageButtonDoubleMoney", buttonDouble.GetComponent<Image>());
        Set(pageClick, "SpriteButtonDoubleMoney", new[] { Sprite("ButtonDoubleMoney"), Sprite("ButtonDoubleMoneyRunning") });
        Set(pageClick, "TextDoubleMoneyTime", Text("TextDoubleMoneyTime", buttonDouble.transform));
        Animator light = Add<Animator>(Ui("Light", buttonDouble.transform).gameObject);
        light.Play("StopShining");
        GameObject buttonUpgrade = Button("ButtonUpgrade", canvas);
        Set(pageClick, "ButtonUpgrade", buttonUpgrade);

        GameObject buttonSpawn = Button("ButtonSpawnBox", canvas);
        SpawnBox spawnBox = Add<SpawnBox>(Go("SpawnBox"));
        Set(spawnBox, "BoxPrefab", box);
        Set(spawnBox, "ButtonSpawnBox", buttonSpawn);
        Set(spawnBox, "SliderSpawn", Add<Slider>(Ui("SliderSpawn", buttonSpawn.transform).gameObject));
        GameObject grayBack1 = Image("CenterGrayBack1", canvas, "CenterGrayBack").gameObject;
        GameObject grayBack2 = Image("CenterGrayBack2", canvas, "CenterGrayBack").gameObject;
        RectTransform moneyEarnGroup = Ui("MoneyEarnGroup", canvas);

        RectTransform testGroup = Ui("TestGroup", canvas);
        TestMode testMode = Add<TestMode>(Go("TestMode"));
        Set(testMode, "TestGroupRectTransform", testGroup);
        Set(testMode, "InputFieldLv", Add<InputField>(Ui("InputFieldLv", testGroup).gameObject));
        Set(testMode, "BoxPrefab", box);
        Set(testMode, "IsTestMode", true);
        foreach (string method in new[] { "AddLevel", "AddMoney", "SpawnCat" })
            Add<Button>(Button("Button" + method, testGroup)).onClick.AddPersistentListener(testMode, method);

        // ---- popups ----
        var popups = new PopupScene(canvas, box, cat, particle, purchaser);
        PopupShop shop = popups.Shop(moneyCanvas);
        PopupDoubleMoney doubleMoney = popups.DoubleMoney();
        PopupManager popupManager = Add<PopupManager>(Go("PopupManager"));
        Set(popupManager, "PopupOptionScript", popups.Option());
        Set(popupManager, "PopupPhotoBookScript", popups.PhotoBook());
        Set(popupManager, "PopupSharePhotoScript", popups.SharePhoto());
        Set(popupManager, "PopupShopScript", shop);
        Set(popupManager, "PopupShopTipsScript", popups.Buttons<PopupShopTips>("ButtonShop"));
        Set(popupManager, "PopupAchievementScript", popups.Achievement());
        Set(popupManager, "PopupUpgradeBoxScript", popups.UpgradeBox());
        Set(popupManager, "PopupDoubleMoneyScript", doubleMoney);
        Set(popupManager, "PopupNewCatScript", popups.NewCat());
        Set(popupManager, "PopupBackEarnScript", popups.BackEarn());
        Set(popupManager, "PopupBackEarnDoubleTipsScript", popups.BackEarnDoubleTips());
        Set(popupManager, "PopupSlotBoxScript", popups.SlotBox());
        Set(popupManager, "PopupRateUsScript", popups.Buttons<PopupRateUs>("ButtonSure", "ButtonLater"));
        Set(popupManager, "PopupQuitGameScript", popups.Buttons<PopupQuitGame>("ButtonYes", "ButtonNo"));
        Set(popupManager, "PopupLoadingScript", popups.Buttons<PopupLoading>());
        Set(popupManager, "Popup2XMoneyActiveScript", popups.Buttons<PopupTips>("ButtonClose", "Popup2XMoneyActive"));
        Set(popupManager, "PopupNotEnoughLandScript", popups.Buttons<PopupTips>("ButtonClose", "PopupNotEnoughLand"));
        Set(popupManager, "PopupNewLandScript", popups.Buttons<PopupTips>("ButtonClose", "PopupNewLand"));
        Set(popupManager, "PopupNoMoreMoveScript", popups.Buttons<PopupTips>("ButtonClose", "PopupNoMoreMove"));
        Set(popupManager, "PopupTutorialScript", popups.Tutorial(left.gameObject, right.gameObject, top.gameObject,
            buttonUpgrade, buttonSpawn, grayBack1, grayBack2));

        GameSystem gameSystem = Add<GameSystem>(Go("GameSystem"));
        gameSystem.Canvas1RectTransform = canvas;
        gameSystem.MoneyEarnGroupRectTransform = moneyEarnGroup;
        Set(gameSystem, "PopupDoubleMoneyScript", doubleMoney);
        Set(gameSystem, "PopupShopScript", shop);
        Set(gameSystem, "AnimatorLigth", light);
    }

    private static GameObject Prefab(string name)
    {
        return Engine.MakePrefab(Go(name));
    }

    private static GameObject CatStandPrefab(int type)
    {
        GameObject stand = Prefab("CatStand" + type);
        CatStand script = Add<CatStand>(stand);
        SpriteRenderer standSprite = Add<SpriteRenderer>(stand);
        standSprite.sprite = Sprite("CatStand" + type);
        Set(script, "CatStandTransform", stand.transform);
        Set(script, "StandSprite", standSprite);
        GameObject mask = Inactive(Go("Mask", stand.transform));
        SpriteRenderer maskSprite = Add<SpriteRenderer>(mask);
        maskSprite.sprite = Sprite("Mask");
        Set(script, "Mask", mask);
        Set(script, "MaskSprite", maskSprite);
        foreach (string toy in new[] { "BallBlue", "BallYellow", "Bell", "StairL", "StairR", "WoolGreen", "WoolPurple" })
        {
            GameObject toyObject = Inactive(Go(toy, stand.transform));
            Add<SpriteRenderer>(toyObject).sprite = Sprite(toy);
            Set(script, toy, toyObject);
        }
        script.CatSit = Go("CatSit", stand.transform).transform;
        script.CatSit.localPosition = new Vector3(0, 1, 0);
        script.BoxSit = Go("BoxSit", stand.transform).transform;
        script.BoxSit.localPosition = new Vector3(0, 1, 0);
        return stand;
    }
}
