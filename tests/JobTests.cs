// One test per job of /work/shared/JOBS.md, each through the player's scenes and commands on fresh
// progress of its own.
using System.Globalization;
using System.Linq;
using Xunit;
using static P;

public class JobTests
{
    /// <summary>
    /// These are the commands that tap the test panel's buttons for one more level and for money.
    /// </summary>
    private const string Level = "tap " + Test + "ButtonAddLevel";
    private const string Money = "tap " + Test + "ButtonAddMoney";

    [Fact]
    public void Job01_StartRestoresProgress()
    {
        string d = NewDir();
        // The first run shows the tutorial popup after its first step, then ends the tutorial and
        // adds a level, money and a level 3 cat. The second start, after 100 s paused, must skip
        // the tutorial and bring all of that back.
        string first = Run(d, Tutorial[0], "show Canvas/PopupTutorial/MainGroup", Tutorial.Skip(1),
            Level, "tap " + Popup("PopupNewLand"), Money, Cats(3));
        Assert.True(Active(first, "Canvas/PopupTutorial/MainGroup"));

        string later = Run(d, "pause 100", "tap Canvas/ButtonStart", "show Canvas/PopupTutorial/MainGroup", "show Canvas/TopCenterGroup",
            "show CatObjectGroup");
        Assert.False(Active(later, "Canvas/PopupTutorial/MainGroup"));
        Assert.Equal(("2", "1.00m"), (Text(later, Top + "TextLevel"), Text(later, Top + "TextMoney")));
        // The level 3 cat on Default_1 is the one added in the first run; the level 2 cat on
        // Default_6 is the tutorial's, as Job02 also expects.
        Assert.Equal(new[] { ("Default_1", 3), ("Default_6", 2) }, Board(later));
        // every other stand got a box while away (100 s, one per 10 s)
        Assert.Equal(5, new[] { "Default_2", "Default_3", "Default_4", "Default_5", "Level_2" }.Count(s => Lines(later, Box(s)).Count == 1));
    }

    [Fact]
    public void Job02_TutorialFiveStepsEndFinished()
    {
        string d = NewDir();
        // BottomLeftGroup is shown before and after the last tutorial step, so it must stay
        // inactive until the tutorial ends and then appear at (0, 0).
        string output = Run(d, Tutorial.Take(Tutorial.Length - 1), "show Canvas/BottomLeftGroup",
            Tutorial.Last(), "show Canvas/PopupTutorial/MainGroup", "show Canvas/BottomLeftGroup", "show CatObjectGroup");
        Assert.Equal(new[] { "Canvas/BottomLeftGroup  (inactive)", "Canvas/BottomLeftGroup  pos=(0, 0)" },
            Lines(output, "Canvas/BottomLeftGroup"));
        Assert.False(Active(output, "Canvas/PopupTutorial/MainGroup"));
        Assert.Equal(new[] { ("Default_6", 2) }, Board(output));
        Assert.Equal(1, Saved(d).Int("IsFinishTutorial"));
    }

    [Fact]
    public void Job03_BoxEveryTenSecondsAndTapTakesASecond()
    {
        string d = NewDir();
        const string slider = "Canvas/ButtonSpawnBox/SliderSpawn";
        string output = Run(d, Tutorial, "show " + slider, "tap Canvas/ButtonSpawnBox", "show " + slider,
            "show CatObjectGroup", "wait 10", "show CatObjectGroup");
        // With a box every ten seconds, one tap taking a second should raise the slider by 1/10 =
        // 0.1; the range leaves a small margin.
        var values = Lines(output, slider).Select(l => double.Parse(Field(l, "value"), CultureInfo.InvariantCulture)).ToList();
        Assert.InRange(values[1] - values[0], 0.09, 0.11);
        Assert.Single(Lines(output, Box("Default_1")));
        Assert.Equal(1, Saved(d).Int("Stage1TapBox"));
    }

    [Fact]
    public void Job04_BoxesOpenGoldOneSpinsInSlot()
    {
        string d = NewDir();
        const string icon = "Canvas/PopupSlotBox/MainGroup/AwardCatRectTransform/ImageCatIcon";
        string output = Run(d, Tutorial, Cats(3), Level, Level, "tap " + Popup("PopupNewLand"),
            "tap Canvas/BottomRightGroup/ButtonShop", "tap " + Popup("PopupShop", "ButtonGift"), "tap " + Popup("PopupShop"),
            "show " + Box("Default_2"), "tap " + Box("Default_2"), "tap " + Popup("PopupSlotBox"), "show Canvas/PopupSlotBox/MainGroup",
            "wait 2", "show " + icon,
            "tap " + Popup("PopupSlotBox", "ButtonUpgrade"), "wait 2", "show " + icon, "tap " + Popup("PopupSlotBox"), "show CatObjectGroup");
        // The shop's gift turns the box on Default_2 gold, and opening it starts the slot, whose
        // popup must stay open while it spins.
        Assert.Equal("BoxGold", Sprite(output, Box("Default_2")));
        Assert.True(Active(output, "Canvas/PopupSlotBox/MainGroup")); // not closed while it spins
        // the ad's spin adds one or two levels, and the cat put on close has the level shown
        int[] spun = Lines(output, icon).TakeLast(2).Select(l => int.Parse(Field(l, "sprite").Substring(3))).ToArray();
        Assert.InRange(spun[1] - spun[0], 1, 2);
        Assert.Equal(new[] { ("Default_1", 3), ("Default_2", spun[1]), ("Default_6", 2) }, Board(output));
        // Only the first show finds the box, because once opened it is gone.
        Assert.Empty(Lines(output, Box("Default_2")).Skip(1));
    }

    [Fact]
    public void Job05_DragMovesSwapsAndMerges()
    {
        string d = NewDir();
        // Traced: the tutorial leaves level 2 on Default_6 and Cats(1) a level 1 cat on Default_1.
        // The first drag moves it to the empty Default_2, and the second swaps it with the level 2
        // cat, as the levels differ. After Cats(2), the last drag merges two level 2 cats into
        // level 3 on Default_2.
        string output = Run(d, Tutorial, Cats(1), Drag("Default_1", "Default_2"), Drag("Default_2", "Default_6"),
            Cats(2), Drag("Default_1", "Default_2"), "show CatObjectGroup", "show Canvas/PopupNewCat");
        Assert.Equal(new[] { ("Default_2", 3), ("Default_6", 1) }, Board(output));
        // The merge to level 3 opens the new cat popup on Cat3 and raises the saved top level to
        // 3.
        Assert.Equal("Cat3", Sprite(output, "Canvas/PopupNewCat/MainGroup/ImageCat"));
        Assert.Equal((2, 3), (Saved(d).Int("Stage1FuseTimes"), Saved(d).Int("Stage1MaxLevel")));
    }

    [Fact]
    public void Job06_CatsEarnEveryThreeSeconds()
    {
        string d = NewDir();
        string output = Run(d, Tutorial, "show " + Top + "TextMoney", Cats(1), "wait 3.1", "show " + Top + "TextMoney",
            "show Canvas/MoneyEarnGroup", Money, "show Canvas/TopCenterGroup");
        var money = Lines(output, Top + "TextMoney").Select(l => Num(Field(l, "text"))).ToList();
        Assert.InRange(money[1] - money[0], 9.4, 9.5); // 3 s of a level 2 cat (2.15/s) and a level 1 cat (1/s)
        // a label flies up over each cat: the level 1 cat's on the left (Default_1), the level 2 cat's on the right
        const string label = "Canvas/MoneyEarnGroup/MoneyEarn(Clone)#";
        // The labels are keyed by their text: 3 s of the level 1 cat give 3.00 and of the level 2
        // cat 6.45. Each key is paired with its label's x.
        var x = new[] { 1, 2 }.ToDictionary(k => Text(output, label + k + "/TextEarn"),
            k => double.Parse(Field(Line(output, label + k), "pos").Trim('(', ')').Split(',')[0], CultureInfo.InvariantCulture));
        Assert.True(x["3.00"] < 0 && x["6.45"] > 0);
        // After the test panel's money the total reads 1.00m, and the rate is 1 + 2.15 = 3.15 a
        // second.
        Assert.Equal(("1.00m", "3.15"), (Text(output, Top + "TextMoney"), Text(output, Top + "TextMoneyEarn")));
    }

    [Fact]
    public void Job07_LevelUpAddsStandAndZoomsOut()
    {
        string d = NewDir();
        string output = Run(d, Tutorial, Cats(4, 4), Drag("Default_1", "Default_2"), "wait 2", "show Canvas/TopCenterGroup",
            "show Main Camera", "show " + Stand("Level_2"), "show Canvas/PopupNewLand/MainGroup");
        // Merging the two level 4 cats is expected to bring game level 2 with experience back at 0
        // of 9; a camera size over 10 is the zoom out.
        Assert.Equal(("2", "0", "9"), (Text(output, Top + "TextLevel"), Text(output, Top + "TextExpLeft"), Text(output, Top + "TextExpRight")));
        Assert.True(double.Parse(Field(Line(output, "Main Camera"), "size"), CultureInfo.InvariantCulture) > 10);
        Assert.True(Active(output, Stand("Level_2")) && Active(output, "Canvas/PopupNewLand/MainGroup"));
    }

    [Fact]
    public void Job08_ShopSellsBoxesAtRisingPrice()
    {
        string d = NewDir();
        const string element = "Canvas/PopupShop/MainGroup/ScrollViewContent/ShopElement(Clone)#1";
        string output = Run(d, Tutorial, Money, Cats(4, 4), Drag("Default_1", "Default_2"), "wait 1",
            "tap " + Popup("PopupNewCat"), "tap " + Popup("PopupShopTips", "ButtonShop"), "show " + element + "/ButtonBuy/TextCost",
            "tap " + element + "/ButtonBuy", "show " + element + "/ButtonBuy/TextCost", "show " + Box("Default_1"));
        // The first shop box costs 231 and then 261 after one purchase. The bought box lands on
        // the first stand, and BuyTimes counts one.
        Assert.Equal(new[] { "231", "261" }, Lines(output, element + "/ButtonBuy/TextCost").Select(l => Field(l, "text")));
        Assert.Equal((1, 0, 2), Saved(d).Stands()[0]);
        Assert.Equal(1, Saved(d).Json("Stage1BuyTimes").GetProperty("BuyTimes")[0].GetInt32());
    }

    [Fact]
    public void Job09_StoreUpgradesUnpaidChangeNothing()
    {
        string d = NewDir();
        string output = Run(d, Tutorial, "tap Canvas/ButtonUpgrade", "show Canvas/PopupUpgradeBox", "tap " + Popup("PopupUpgradeBox", "ButtonBuy1"),
            "tap " + Popup("PopupUpgradeBox", "ButtonBuy2"), "tap " + Popup("PopupUpgradeBox"), "tap Canvas/BottomLeftGroup/ButtonOption",
            "tap " + Popup("PopupOption", "ButtonRestorePurchase"));
        // With the unpaid stub store both prices show its fixed $0.99, and both purchases log a
        // failure. The restore still runs, and MinLevel and SpawnTime stay at 1 and 10.
        Assert.Equal(("$0.99", "$0.99"), (Text(output, Popup("PopupUpgradeBox", "TextPrice1")), Text(output, Popup("PopupUpgradeBox", "TextPrice2"))));
        Assert.Contains("OnPurchaseFailed: FAIL. Product: 'ccbox1'", output);
        Assert.Contains("OnPurchaseFailed: FAIL. Product: 'ccspeed1'", output);
        Assert.Contains("RestorePurchases continuing", output);
        Assert.Equal((1, 10), (Saved(d).Int("Stage1MinLevel"), Saved(d).Int("Stage1SpawnTime")));
    }

    [Fact]
    public void Job10_DoubleMoneyByAd()
    {
        string d = NewDir();
        const string button = "Canvas/BottomRightGroup/ButtonDoubleMoney";
        // After wait 241 the button's light is shining, and the ad stops it. A second later
        // 1:59:59 of the two hours is left. The tutorial's level 2 cat then earns 2.15 × 2 = 4.30
        // a second, so 3 s add about 12.9.
        string output = Run(d, Tutorial, "wait 241", "show " + button + "/Light", "tap " + button, "tap " + Popup("PopupDoubleMoney", "ButtonDoIt"),
            "show Canvas/Popup2XMoneyActive/MainGroup", "wait 1", "show " + button, "show " + Top + "TextMoneyEarn",
            "show " + Top + "TextMoney", "wait 3", "show " + Top + "TextMoney");
        Assert.Equal(new[] { "Shining", "StopShining" }, Lines(output, button + "/Light").Select(l => Field(l, "state")));
        Assert.True(Active(output, "Canvas/Popup2XMoneyActive/MainGroup"));
        Assert.Equal(("ButtonDoubleMoneyRunning", "1:59:59", "4.30"),
            (Sprite(output, button), Text(output, button + "/TextDoubleMoneyTime"), Text(output, Top + "TextMoneyEarn")));
        var money = Lines(output, Top + "TextMoney").Select(l => Num(Field(l, "text"))).ToList();
        Assert.InRange(money[1] - money[0], 12.8, 13);
        // a start after 1000 s away takes them off the time left once
        string later = Run(d, "pause 1000", "tap Canvas/ButtonStart", "wait 1", "show " + button);
        Assert.StartsWith("1:43:", Text(later, button + "/TextDoubleMoneyTime"));
    }

    [Fact]
    public void Job11_MoneyWhileAwayDoubledByAd()
    {
        string d = NewDir();
        Run(d, Tutorial, Cats(1));
        string output = Run(d, "pause 1000", "tap Canvas/ButtonStart", "wait 1", "show Canvas/PopupBackEarn/MainGroup",
            "tap " + Popup("PopupBackEarn", "ButtonWatch"), "show Canvas/PopupBackEarnDoubleTips/MainGroup");
        // earn = span * MoneyEarn (3.15 a second) * 0.2, span a little over 1000 s
        Assert.InRange(Num(Text(output, Popup("PopupBackEarn", "TextGet"))), 629, 640);
        // The doubled offer is twice the first, 2 × 629 to 2 × 640, and the saved money holds at
        // least that.
        Assert.InRange(Num(Text(output, Popup("PopupBackEarnDoubleTips", "TextGet"))), 1258, 1280);
        Assert.InRange(Saved(d).Float("Stage1Money"), 1258, 1400);
    }

    [Fact]
    public void Job12_AchievementReachedAndPaid()
    {
        string d = NewDir();
        const string element = "Canvas/PopupAchievement/MainGroup/AchievementElement#1";
        // Ten taps on the spawn button complete the first achievement at 10/10 and raise the
        // exclamation on its button. The reward adds about 100 money, and the range also covers
        // what the cats earn meanwhile.
        string output = Run(d, Tutorial, Times(10, "tap Canvas/ButtonSpawnBox"), "show Canvas/BottomLeftGroup/ButtonAchievement",
            "tap Canvas/BottomLeftGroup/ButtonAchievement", "show " + element, "show " + Top + "TextMoney",
            "tap " + element + "/ButtonReward", "show " + Top + "TextMoney");
        Assert.True(Active(output, "Canvas/BottomLeftGroup/ButtonAchievement/Exclamation"));
        Assert.Equal("10/10", Text(output, element + "/TextProgress"));
        var money = Lines(output, Top + "TextMoney").Select(l => Num(Field(l, "text"))).ToList();
        Assert.InRange(money[1] - money[0], 99, 108);
        Assert.Equal(new[] { 2, 0, 0, 0 }, Saved(d).Tiers(0));
    }

    [Fact]
    public void Job13_PhotoBookSharesDiscoveredCats()
    {
        string d = NewDir();
        const string book = "Canvas/PopupPhotoBook/MainGroup/";
        string output = Run(d, Tutorial, "tap Canvas/BottomLeftGroup/ButtonPhotoBook", "tap " + book + "ButtonNext",
            "show " + book + "PhotoElement#1/TextNum", "tap " + book + "ButtonBack", "show " + book + "PhotoElement#2",
            "show " + book + "PhotoElement#3", "tap " + book + "PhotoElement#3",
            "show Canvas/PopupSharePhoto/MainGroup", "tap " + book + "PhotoElement#2", "show Canvas/PopupSharePhoto/MainGroup",
            "tap " + Popup("PopupSharePhoto", "ButtonShare"), "wait 0.5");
        // The next page starts at cat 11, and ButtonBack returns to the first page.
        Assert.Equal("11", Text(output, book + "PhotoElement#1/TextNum"));
        Assert.Equal((null, "CatNotDiscover"), // undiscovered cats greyed
            (Field(Line(output, book + "PhotoElement#2/ImageCatIcon"), "material"), Field(Line(output, book + "PhotoElement#3/ImageCatIcon"), "material")));
        // Tapping the undiscovered third cat leaves the share popup closed, while the discovered
        // second cat opens it with its name.
        Assert.Equal(new[] { false, true }, Lines(output, "Canvas/PopupSharePhoto/MainGroup").Select(l => !l.EndsWith("(inactive)")));
        Assert.Equal("Fluffball", Text(output, Popup("PopupSharePhoto", "TextName")));
        // The NativeShare stub prints the shared file's path, here ScreenShot.png in the data
        // folder.
        Assert.Contains("share: " + d + "/ScreenShot.png", output);
    }

    [Fact]
    public void Job14_SoundSwitchesKeptAcrossStarts()
    {
        string d = NewDir();
        Run(d, Tutorial, "tap Canvas/BottomLeftGroup/ButtonOption", "tap " + Popup("PopupOption", "ButtonBGM"), "tap " + Popup("PopupOption", "ButtonSound"));
        string output = Run(d, "tap Canvas/ButtonStart", "tap Canvas/BottomLeftGroup/ButtonOption", "show Canvas/PopupOption");
        // On the second start neither the music nor the button sound plays, and both switches show
        // their off sprites.
        Assert.DoesNotContain("play: Stage1", output);
        Assert.DoesNotContain("play: Buttons", output);
        Assert.Equal(("BGMOff", "SoundOff"), (Sprite(output, Popup("PopupOption", "ButtonBGM")), Sprite(output, Popup("PopupOption", "ButtonSound"))));
    }

    [Fact]
    public void Job15_ShopTipsAndRateUs()
    {
        string d = NewDir();
        string output = Run(d, Tutorial, Cats(4, 4), Drag("Default_1", "Default_2"), "wait 1", "tap " + Popup("PopupNewCat"),
            "tap " + Popup("PopupShopTips", "ButtonShop"), "show Canvas/PopupShop/MainGroup", "tap " + Popup("PopupShop"), "tap " + Popup("PopupNewLand"),
            Spawn(8), "tap " + Box("Default_1"), Spawn(8), "tap " + Box("Default_3"), Drag("Default_1", "Default_3"), "wait 1",
            "tap " + Popup("PopupNewCat"), "tap " + Popup("PopupRateUs", "ButtonSure"),
            Spawn(12), "tap " + Box("Default_1"), Spawn(12), "tap " + Box("Default_4"), Drag("Default_1", "Default_4"), "wait 1",
            "tap " + Popup("PopupNewCat"), "show Canvas/PopupRateUs/MainGroup", "show CatObjectGroup");
        // The shop tips' button opens the shop. Accepting the rate-us popup opens the store page
        // for the stub's fixed identifier, and after a later merge to level 13 on Default_4 it
        // does not come back.
        Assert.True(Active(output, "Canvas/PopupShop/MainGroup"));
        Assert.Contains("open url: market://details?id=com.example.game", output);
        Assert.Contains(("Default_4", 13), Board(output));
        Assert.False(Active(output, "Canvas/PopupRateUs/MainGroup"));
    }

    [Fact]
    public void Job16_BackKeyClosesPopupsThenQuits()
    {
        string d = NewDir();
        string output = Run(d, Tutorial, "tap Canvas/BottomLeftGroup/ButtonOption", "key Escape", "show Canvas/PopupOption/MainGroup",
            "key Escape", "show Canvas/PopupQuitGame/MainGroup", "tap " + Popup("PopupQuitGame", "ButtonNo"), "key Escape",
            "tap " + Popup("PopupQuitGame", "ButtonYes"), "show Canvas/TopCenterGroup");
        // The first Escape closes the option popup and the next opens the quit popup. After No and
        // another Escape, Yes quits, so the last show prints no line.
        Assert.False(Active(output, "Canvas/PopupOption/MainGroup"));
        Assert.True(Active(output, "Canvas/PopupQuitGame/MainGroup"));
        Assert.Empty(Lines(output, "Canvas/TopCenterGroup"));
    }

    [Fact]
    public void Job17_NoMoreMovesRemovesFiveLowest()
    {
        string d = NewDir();
        // Traced: the tutorial's level 2 cat and cats of levels 3 to 7 leave no move. Closing the
        // popup removes the five lowest, levels 2 to 6. That leaves the level 7 cat on Default_5
        // earning 98.8 a second, with one stand saved in state 2.
        string output = Run(d, Tutorial, Cats(3, 4, 5, 6, 7), "show Canvas/PopupNoMoreMove/MainGroup",
            "tap " + Popup("PopupNoMoreMove"), "wait 0.1", "show CatObjectGroup", "show " + Top + "TextMoneyEarn");
        Assert.True(Active(output, "Canvas/PopupNoMoreMove/MainGroup"));
        Assert.Equal(new[] { ("Default_5", 7) }, Board(output));
        Assert.Equal("98.8", Text(output, Top + "TextMoneyEarn"));
        Assert.Equal(1, Saved(d).Stands().Count(s => s.State == 2));
    }

    [Fact]
    public void Job18_LanguageFollowsChoiceAndIsKept()
    {
        string d = NewDir();
        // French chosen on the title turns the start button to Jouer at once, and the next start
        // keeps it. Eight tutorial steps then reach the new cat popup with the French name and
        // title sprite.
        string title = Run(d, "tap Canvas/ButtonFR", "show Canvas/ButtonStart/TextStart");
        string output = Run(d, "show Canvas/ButtonStart/TextStart", Tutorial.Take(8), "show Canvas/PopupNewCat/MainGroup");
        Assert.Equal(("Jouer", "Jouer"), (Text(title, "Canvas/ButtonStart/TextStart"), Text(output, "Canvas/ButtonStart/TextStart")));
        Assert.Equal(("Boule de poils", "TitleNewCat_FR"),
            (Text(output, Popup("PopupNewCat", "TextName")), Sprite(output, Popup("PopupNewCat", "ImageTitle"))));
    }

    [Fact]
    public void Job19_TestPanelAddsLevelMoneyAndBoxes()
    {
        string d = NewDir();
        // No box shows on Default_1 after Spawn(41) and Spawn(0), while after Spawn(40) the first
        // stand is saved as (1, 0, 40). Level and Money bring level 2 and 1.00m.
        string output = Run(d, Tutorial, Level, Money, Spawn(41), Spawn(0), "show CatObjectGroup", Spawn(40), "show Canvas/TopCenterGroup");
        Assert.Empty(Lines(output, Box("Default_1")));
        Assert.Equal(("2", "1.00m"), (Text(output, Top + "TextLevel"), Text(output, Top + "TextMoney")));
        Assert.Equal((1, 0, 40), Saved(d).Stands()[0]);
    }

    [Fact]
    public void Job20_DeleteStartsAfresh()
    {
        string d = NewDir();
        Run(d, Tutorial, Level, Money);
        // After the delete, the next start shows the tutorial again and the Level_2 stand is gone.
        // The saved level, money and tutorial flag are back to 1, 0 and 0.
        string output = Run(d, "tap Canvas/ButtonDelete", "tap Canvas/ButtonStart", "show Canvas/PopupTutorial/MainGroup", "show CatObjectGroup");
        Assert.True(Active(output, "Canvas/PopupTutorial/MainGroup"));
        Assert.Empty(Lines(output, Stand("Level_2")));
        Prefs saved = Saved(d);
        Assert.Equal((1, 0f, 0), (saved.Int("Stage1Level"), saved.Float("Stage1Money"), saved.Int("IsFinishTutorial")));
    }
}
