// The rules, branches and error paths that the jobs rest on, through the player.
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;
using static P;

/// <summary>
/// Each test drives the player through P.Run with the tutorial first and a command list after it,
/// then checks the lines that show printed and the saved PlayerPrefs.json. Several tests run the
/// player a second time on the same data folder, starting with ButtonStart, to check what a restart
/// restores. The constants are test panel taps and shop paths. Level5Shop builds a shared command
/// prefix, and Shown turns the last board into one string so that a single equality check covers
/// it.
/// </summary>
public class RuleTests
{
    private const string Level = "tap " + Test + "ButtonAddLevel";
    private const string Money = "tap " + Test + "ButtonAddMoney";
    private const string Shop = "Canvas/PopupShop/MainGroup/";
    private const string Element = Shop + "ScrollViewContent/ShopElement(Clone)#";

    /// <summary>Two level 4 cats merged into the first level 5 (shop entries unlock), then the shop opened by its tip.</summary>
    private static object[] Level5Shop()
    {
        // Cats(4, 4) taps the boxes on Default_1 and Default_2, so those two stands must be the
        // first empty ones when this runs.
        return new object[] { Cats(4, 4), Drag("Default_1", "Default_2"), "wait 1", "tap " + Popup("PopupNewCat"), "tap " + Popup("PopupShopTips", "ButtonShop") };
    }

    private static string Shown(string output)
    {
        // For example, level 2 cats on Default_2 and Default_6 give "Default_2:2 Default_6:2", in
        // the order Board returns them.
        return string.Join(" ", Board(output).Select(c => c.Stand + ":" + c.Level));
    }

    // ---- GameInfo: level-up and the top level ----

    [Theory]
    [InlineData(5, "2", "1", "9")]   // 1 + 5 exp: level 2 (5 needed), 1 left of 9
    [InlineData(20, "3", "7", "14")] // 1 + 20 exp: past level 2 (5) and level 3 (9), 7 left of 14
    public void GameInfo_MergeExpLevelsUpAndCarriesTheRest(int merged, string level, string left, string right)
    {
        string d = NewDir();
        // Cats(merged, merged) sets two cats of the theory's level on Default_1 and Default_2, and
        // the drag merges them into one.
        string output = Run(d, Tutorial, Cats(merged, merged), Drag("Default_1", "Default_2"), "wait 2", "show Canvas/TopCenterGroup", "show CatObjectGroup");
        Assert.Equal((level, left, right), (Text(output, Top + "TextLevel"), Text(output, Top + "TextExpLeft"), Text(output, Top + "TextExpRight")));
        // The new level must bring exactly one shown stand named after it, such as
        // CatStand_Level_2.
        Assert.Single(Lines(output, Stand("Level_" + level)));
    }

    [Fact]
    public void GameInfo_TopLevelShowsMaxAfterExpAndOnRestart()
    {
        string d = NewDir();
        // Forty test panel level taps, then a merge of two level 1 cats, which adds exp at the top
        // level.
        string run = Run(d, Tutorial, Times(40, Level), "tap " + Popup("PopupNewLand"), Cats(1, 1), Drag("Default_1", "Default_2"),
            "wait 1", "show Canvas/TopCenterGroup");
        string again = Run(d, "tap Canvas/ButtonStart", "show Canvas/TopCenterGroup", "show CatObjectGroup");
        // Both runs must show level 40 with MAX in the middle exp text, so the top level holds
        // through both the extra exp and a restart.
        Assert.Equal(("40", "MAX"), (Text(run, Top + "TextLevel"), Text(run, Top + "TextExpMid")));
        Assert.Equal(("40", "MAX"), (Text(again, Top + "TextLevel"), Text(again, Top + "TextExpMid")));
        // The regex counts only direct stand lines, because a deeper path such as ".../CatSit" has
        // a slash before the two spaces.
        Assert.Equal(45, again.Split('\n').Count(l => Regex.IsMatch(l, "^CatObjectGroup/CatStand_[^/]*  ")));
    }

    // ---- ShopElement: states and price ----

    [Fact]
    public void Shop_EntryGoesLockedThenMoneyNotEnoughThenCanBuy()
    {
        string d = NewDir();
        string output = Run(d, Tutorial, "tap Canvas/BottomRightGroup/ButtonShop", "show " + Element + "1", "tap " + Shop + "ButtonClose",
            Level5Shop(), "show " + Element + "1", "tap " + Element + "1/ButtonBuy", Money, "show " + Element + "1", "show " + Element + "2");
        // Substring drops the path. The three shows are: locked before level 5 at (1000, 0),
        // disabled for lack of money at (250, 0), and buyable after the money tap.
        Assert.Equal(new[] { "pos=(1000, 0)  sprite=ButtonBuy", "pos=(250, 0)  sprite=ButtonBuyDisabled", "pos=(250, 0)  sprite=ButtonBuy" },
            Lines(output, Element + "1/ButtonBuy").Select(l => l.Substring(l.IndexOf("pos="))));
        Assert.Equal(new[] { "?????", "Fluffball", "Fluffball" }, Lines(output, Element + "1/TextName").Select(l => Field(l, "text")));
        Assert.Equal("?????", Text(output, Element + "2/TextName"));
        // The buy tap between the second and third shows fell on the disabled button, so nothing
        // was bought.
        Assert.Equal(0, Saved(d).Json("Stage1BuyTimes").GetProperty("BuyTimes")[0].GetInt32());
    }

    [Fact]
    public void Shop_PriceGrows13PercentABuyAndIsKept()
    {
        string d = NewDir();
        // The money tap comes before the two buys so that both of them can be paid.
        string run = Run(d, Tutorial, Money, Level5Shop(), Times(2, "tap " + Element + "1/ButtonBuy"), "show " + Element + "1/ButtonBuy/TextCost");
        string again = Run(d, "tap Canvas/ButtonStart", "tap Canvas/BottomRightGroup/ButtonShop", "show " + Element + "1/ButtonBuy", "show " + Element + "2/ButtonBuy");
        // 231 * 1.13 * 1.13 = 294.97
        Assert.Equal(("294", "294"), (Text(run, Element + "1/ButtonBuy/TextCost"), Text(again, Element + "1/ButtonBuy/TextCost")));
        // After the restart, entry 1 stays unlocked at (250, 0), while entry 2 is still at the
        // locked (1000, 0).
        Assert.Equal(("(250, 0)", "(1000, 0)"), (Field(Line(again, Element + "1/ButtonBuy"), "pos"), Field(Line(again, Element + "2/ButtonBuy"), "pos")));
        Assert.Equal(2, Saved(d).Int("Stage1BuyCatsTimes"));
    }

    [Fact]
    public void Shop_FullBoardShowsNotEnoughLandAndKeepsMoney()
    {
        string d = NewDir();
        // Two level taps make level 3, and the six spawned level 1 boxes take the stands left
        // after Level5Shop before the buy and the gift are tried.
        string output = Run(d, Tutorial, Money, Level, Level, "tap " + Popup("PopupNewLand"), Level5Shop(), Times(6, Spawn(1)),
            "tap " + Element + "1/ButtonBuy", "show Canvas/PopupNotEnoughLand/MainGroup", "tap " + Popup("PopupNotEnoughLand"),
            "tap " + Shop + "ButtonGift", "show Canvas/PopupNotEnoughLand/MainGroup");
        // PopupNotEnoughLand must be active at both shows: once after the buy and once after the
        // gift.
        Assert.Equal(2, Lines(output, "Canvas/PopupNotEnoughLand/MainGroup").Count(l => !l.EndsWith("(inactive)")));
        Prefs saved = Saved(d);
        // The refused buy and the refused gift leave no count and no gift time in the save.
        Assert.Equal((0, 0), (saved.Int("Stage1BuyCatsTimes"), saved.Int("Stage1FreeGiftTime")));
        Assert.True(saved.Float("Stage1Money") >= 1000000);
    }

    [Fact]
    public void Shop_FreeGiftFromLevel3EveryTwoHours()
    {
        string d = NewDir();
        // The first gift tap comes at level 1. After the level taps, the gift is taken, and it is
        // tapped again one second later.
        string run = Run(d, Tutorial, "tap Canvas/BottomRightGroup/ButtonShop", "tap " + Shop + "ButtonGift", "tap " + Shop + "ButtonClose",
            Level, Level, "tap " + Popup("PopupNewLand"), "tap Canvas/BottomRightGroup/ButtonShop", "tap " + Shop + "ButtonGift", "wait 1",
            "show " + Shop + "ButtonGift", "tap " + Shop + "ButtonGift", "show " + Box("Default_1"));
        string again = Run(d, "pause 3600", "tap Canvas/ButtonStart", "wait 1", "tap Canvas/BottomRightGroup/ButtonShop", "show " + Shop + "ButtonGift");
        // Those two "not reachable" taps are the one at level 1 and the one while the timer runs.
        Assert.Equal(2, Regex.Matches(run, "not reachable: " + Shop + "ButtonGift").Count);
        // The taken gift puts a gold box on Default_1, and after one second the timer shows
        // 1:59:59.
        Assert.Equal(("BoxGold", "1:59:59"), (Sprite(run, Box("Default_1")), Text(run, Shop + "ButtonGift/RectTransformTextTime/TextTime")));
        // The pause of 3600 before the restart takes an hour off the timer. StartsWith leaves the
        // last second open.
        Assert.StartsWith("0:59:5", Text(again, Shop + "ButtonGift/RectTransformTextTime/TextTime"));
    }

    // ---- Cat: merge, swap, move ----

    [Theory]
    [InlineData("40,40", "", "Default_1", "Default_2", "Default_1:40 Default_2:40 Default_6:2", 1)]
    [InlineData("1,1", "", "Default_1", "Default_2", "Default_2:2 Default_6:2", 2)]
    [InlineData("", "tap Canvas/BottomLeftGroup/ButtonOption", "Default_6", "Default_1", "Default_6:2", 1)]
    [InlineData("", "", "Default_6", "Main Camera", "Default_6:2", 1)]
    public void Cat_DragRules(string levels, string before, string from, string to, string board, int fuses)
    {
        string d = NewDir();
        // An empty levels string adds no cats. A target that does not start with Default is
        // dragged to as a raw path, such as "Main Camera".
        string output = Run(d, Tutorial, Cats(levels.Split(',', System.StringSplitOptions.RemoveEmptyEntries).Select(int.Parse).ToArray()),
            before.Length > 0 ? new[] { before } : new string[0], "drag " + Cat(from) + " " + (to.StartsWith("Default") ? Sit(to) : to),
            "wait 1", "show CatObjectGroup", "show Canvas/PopupNewCat/MainGroup");
        Assert.Equal(board, Shown(output));
        // No case opens PopupNewCat. The 1,1 merge only makes a level 2, which the tutorial
        // already made.
        Assert.False(Active(output, "Canvas/PopupNewCat/MainGroup"));
        // The tutorial's own merge counts as one, so a single drag merge saves 2.
        Assert.Equal(fuses, Saved(d).Int("Stage1FuseTimes"));
        Assert.Equal(board.Split(' ').Length, Saved(d).Stands().Count(s => s.State == 2)); // a merged cat is not saved
    }

    [Fact]
    public void Cat_DragOntoABoxSwapsThem()
    {
        string d = NewDir();
        // Spawn(3) lands on Default_1, because the tutorial cat holds Default_6.
        string output = Run(d, Tutorial, Spawn(3), Drag("Default_6", "Default_1"), "show CatObjectGroup", "tap " + Box("Default_6"), "show CatObjectGroup");
        // The box shows on Default_6 in the first board only, since the tap opens it before the
        // second show.
        Assert.Single(Lines(output, Box("Default_6")));
        Assert.Equal("Default_1:2 Default_6:3", Shown(output));
    }

    // ---- CatObjectGroup.CheckNoMoreMove ----

    [Theory]
    [InlineData("9,3,7,5,8", true, "Default_1:9")]
    [InlineData("3,4,5,6,2", false, "Default_1:3 Default_2:4 Default_3:5 Default_4:6 Default_5:2 Default_6:2")]
    [InlineData("3,4,5,6", false, "Default_1:3 Default_2:4 Default_3:5 Default_4:6 Default_6:2")]
    public void NoMoreMove_OnlyOnAFullBoardWithoutPairs(string levels, bool popup, string left)
    {
        string d = NewDir();
        // With no popup, a short wait takes the place of closing it.
        string output = Run(d, Tutorial, Cats(levels.Split(',').Select(int.Parse).ToArray()), "show Canvas/PopupNoMoreMove/MainGroup",
            popup ? "tap " + Popup("PopupNoMoreMove") : "wait 0.1", "wait 0.1", "show CatObjectGroup");
        // The first case has six cats and no equal pair. The second pairs its level 2 with
        // Default_6's cat, and the third leaves Default_5 empty.
        Assert.Equal(popup, Active(output, "Canvas/PopupNoMoreMove/MainGroup"));
        // Closing the popup leaves only the level 9 cat on Default_1.
        Assert.Equal(left, Shown(output));
        Assert.Equal(left.Split(' ').Length, Saved(d).Stands().Count(s => s.State == 2));
    }

    // ---- PlayerPrefsManager: the saved state round trip ----

    [Fact]
    public void Prefs_RestartRestoresEveryStand()
    {
        string d = NewDir();
        // In order: the gift box goes to Default_1, the level 7 box to Default_2 and the level 5
        // box to Default_3, which is opened. Then the tutorial cat moves from Default_6 to the
        // empty Default_4.
        string run = Run(d, Tutorial, Level, Level, "tap " + Popup("PopupNewLand"), "tap Canvas/BottomRightGroup/ButtonShop",
            "tap " + Shop + "ButtonGift", "tap " + Shop + "ButtonClose", Spawn(7), Spawn(5), "tap " + Box("Default_3"),
            Drag("Default_6", "Default_4"), "show Canvas/TopCenterGroup");
        string again = Run(d, "tap Canvas/ButtonStart", "show Canvas/TopCenterGroup", "show CatObjectGroup");
        Assert.Equal("Default_3:5 Default_4:2", Shown(again));
        Assert.Equal(("BoxGold", "BoxBronze"), (Sprite(again, Box("Default_1")), Sprite(again, Box("Default_2"))));
        Assert.Equal(2, again.Split('\n').Count(l => l.Contains("/BoxSit/Box(Clone)")));
        foreach (string t in new[] { "TextLevel", "TextExpLeft", "TextMoney" })
            Assert.Equal(Text(run, Top + t), Text(again, Top + t));
        // Stand entry 1, the unopened level 7 box, is saved as state 1, type 0, level 7.
        Assert.Equal((1, 0, 7), Saved(d).Stands()[1]);
    }

    // ---- Achievements: reached, then taken tier by tier ----

    [Fact]
    public void Achievement_TiersReachedThenTakenLowestFirst()
    {
        string d = NewDir();
        const string element = "Canvas/PopupAchievement/MainGroup/AchievementElement#2";
        // Nine level taps from level 1 make level 10, the 10 in the progress text below.
        Run(d, Tutorial, Times(9, Level), "tap " + Popup("PopupNewLand"));
        int[] reached = Saved(d).Tiers(1);
        string output = Run(d, "tap Canvas/ButtonStart", "show Canvas/BottomLeftGroup/ButtonAchievement/Exclamation",
            "tap Canvas/BottomLeftGroup/ButtonAchievement", "show " + element + "/TextProgress", Times(3, "tap " + element + "/ButtonReward"),
            "show " + element + "/TextProgress", "show " + Top + "TextMoney");
        // In the saved tiers, 1 means reached and not yet taken. Tiers 1 and 2 are reached after
        // the first run.
        Assert.Equal(new[] { 1, 1, 0, 0 }, reached);
        Assert.True(Active(output, "Canvas/BottomLeftGroup/ButtonAchievement/Exclamation"));
        // The progress text is read before and after the reward taps.
        Assert.Equal(new[] { "10/5", "10/20" }, Lines(output, element + "/TextProgress").Select(l => Field(l, "text")));
        // The third reward tap finds no reached tier left to take.
        Assert.Contains("not reachable: " + element + "/ButtonReward", output);
        // The two taken tiers are saved as 2, lowest first.
        Assert.Equal(new[] { 2, 2, 0, 0 }, Saved(d).Tiers(1));
        Assert.InRange(Saved(d).Float("Stage1Money"), 102000, 102200);
    }

    // ---- GameSystem: money while away ----

    [Theory]
    [InlineData(false, 0, 59, 0)]                           // under a minute: nothing
    [InlineData(false, 0, 10000, 7200 * 0.2)]               // over two hours: 7200 s
    [InlineData(true, 0, 1800, 1800 * 0.4)]                 // all of it doubled
    [InlineData(true, 5000, 3600, 1400 * 0.2 + 2200 * 0.4)] // 2200 s of double left after a first 5000 s away
    public void BackEarn_Sums(bool doubled, int before, int span, double perEarn)
    {
        string d = NewDir();
        // The doubled case starts 2x money, and the before case closes a first away popup. The
        // shown sum must then be within 1% of perEarn times 3.15. For example, 10000 s away is
        // capped at 7200 s: 7200 × 0.2 × 3.15 = 4536.
        string output = Run(d, Tutorial, Cats(1),
            doubled ? new[] { "tap Canvas/BottomRightGroup/ButtonDoubleMoney", "tap " + Popup("PopupDoubleMoney", "ButtonDoIt"),
                "tap " + Popup("Popup2XMoneyActive") } : new string[0],
            before > 0 ? new[] { "pause " + before, "wait 0.5", "tap " + Popup("PopupBackEarn") } : new string[0],
            "pause " + span, "wait 0.5", "show Canvas/PopupBackEarn/MainGroup");
        // MoneyEarn is 3.15 a second: a level 2 and a level 1 cat
        if (perEarn == 0)
            Assert.False(Active(output, "Canvas/PopupBackEarn/MainGroup"));
        else
            Assert.InRange(Num(Text(output, Popup("PopupBackEarn", "TextGet"))), perEarn * 3.15 * 0.99, perEarn * 3.15 * 1.01);
    }
}
