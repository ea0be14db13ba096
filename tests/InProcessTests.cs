// The game's code called directly: SystemTools, LocaliztionManager, PlayerPrefsManager's times and
// PurchaserManager (the last three on the engine stand-in's global state, so in one collection).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.SceneManagement;
using Xunit;

public class SystemToolsTests
{
    /// <summary>
    /// The cases sit on each side of a unit change, with three significant figures kept. So 9.99
    /// keeps two decimals, 10 and 99.9 keep one, 999 keeps none, and 1000 moves up to 1.00k. 12345
    /// shows as 12.3k, and 1e21, past the last unit qt, shows as 1000qt.
    /// </summary>
    [Theory]
    [InlineData(0f, "0.00")]
    [InlineData(0.5f, "0.50")]
    [InlineData(9.99f, "9.99")]
    [InlineData(10f, "10.0")]
    [InlineData(99.9f, "99.9")]
    [InlineData(999f, "999")]
    [InlineData(1000f, "1.00k")]
    [InlineData(12345f, "12.3k")]
    [InlineData(999000f, "999k")]
    [InlineData(1e6f, "1.00m")]
    [InlineData(1e9f, "1.00b")]
    [InlineData(1e12f, "1.00t")]
    [InlineData(1e15f, "1.00q")]
    [InlineData(1e18f, "1.00qt")]
    [InlineData(1e21f, "1000qt")]
    public void ToUnitString_AtUnitEdges(float value, string shown)
    {
        Assert.Equal(shown, SystemTools.ToUnitString(value));
    }

    /// <summary>
    /// Hours do not wrap at a day: 90061 seconds is 25 hours (90000), 1 minute and 1 second, shown
    /// as 25:01:01.
    /// </summary>
    [Theory]
    [InlineData(0, "0:00:00")]
    [InlineData(59, "0:00:59")]
    [InlineData(60, "0:01:00")]
    [InlineData(3599, "0:59:59")]
    [InlineData(3600, "1:00:00")]
    [InlineData(7200, "2:00:00")]
    [InlineData(90061, "25:01:01")]
    public void TimeString_AtUnitEdges(int seconds, string shown)
    {
        Assert.Equal(shown, SystemTools.TimeString(seconds));
    }
}

[CollectionDefinition("InProcess", DisableParallelization = true)]
public class InProcessCollection
{
}

/// <summary>The engine stand-in with an empty scene 1 loaded and a data folder of its own.</summary>
public static class Stage
{
    private static bool loaded;

    /// <summary>
    /// The loaded flag makes this run once per test run. The variable must be set before anything
    /// reads Application.persistentDataPath, which caches the folder on its first read. The Step
    /// lets LoadScene, which waits for the end of a frame, take effect.
    /// </summary>
    public static void Load()
    {
        if (loaded)
            return;
        loaded = true;
        Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", P.NewDir());
        Engine.RegisterScene(1, () => { });
        SceneManager.LoadScene(1);
        Engine.Step(1f / 60);
    }
}

[Collection("InProcess")]
public class LocalizationTests
{
    public LocalizationTests()
    {
        Stage.Load();
    }

    [Fact]
    public void MissingIdIsEmpty()
    {
        // Id 42 has no text, and both lookups are expected to give the empty string, not null.
        LocaliztionManager.ChangeLanguage(Language.EN);
        Assert.Equal(string.Empty, LocaliztionManager.Instance.LocaliztionText(42));
        Assert.Equal(string.Empty, LocaliztionManager.Instance.TextFR(42));
    }

    [Theory]
    [InlineData(Language.EN, "Fluffball")]
    [InlineData(Language.ES, "Bola de pelo")]
    [InlineData(Language.ZH_TW, "毛球貓")]
    [InlineData(Language.ZH_CH, "毛球猫")]
    [InlineData(Language.JA, "毛玉ねこ")]
    [InlineData(Language.KO, "털뭉치 고양이")]
    [InlineData(Language.DE, "Flauschball")]
    [InlineData(Language.FR, "Boule de poils")]
    [InlineData(Language.IT, "Palla di pelo")]
    public void ChangeLanguageSwitchesTexts(Language language, string catName)
    {
        // The language is expected in NowLanguage under its enum name, and id 1100002 under that
        // language's cat name. Switching back to EN leaves later tests in English.
        LocaliztionManager.ChangeLanguage(language);
        Assert.Equal(language.ToString(), PlayerPrefsManager.NowLanguage);
        Assert.Equal(catName, LocaliztionManager.Instance.LocaliztionText(1100002));
        LocaliztionManager.ChangeLanguage(Language.EN);
    }

    [Fact]
    public void DestroyedTextIsLeftOutOfALanguageChange()
    {
        GameObject go = new GameObject("TextStart");
        go.AddComponent<UnityEngine.UI.Text>();
        TextLocalization text = go.AddComponent<TextLocalization>();
        text.LanguageCheck = Language.DE;
        UnityEngine.Object.Destroy(go);
        // EndOfFrame completes the Destroy, so both language changes come after the component is
        // gone, and its LanguageCheck must still read DE.
        Engine.EndOfFrame();
        LocaliztionManager.ChangeLanguage(Language.FR);
        LocaliztionManager.ChangeLanguage(Language.EN);
        Assert.Equal(Language.DE, text.LanguageCheck);
    }
}

[Collection("InProcess")]
public class PrefsTimeTests
{
    [Fact]
    public void LeaveAndCloseTimeReadBackAfterTheLocaleChanges()
    {
        Stage.Load();
        DateTime time = new DateTime(2026, 12, 18, 14, 5, 6);
        CultureInfo culture = CultureInfo.CurrentCulture;
        try
        {
            // The times are written under German formatting and read under US formatting, so the
            // check fails if the stored form follows the current culture. The finally block
            // restores the culture for later tests.
            CultureInfo.CurrentCulture = new CultureInfo("de-DE");
            PlayerPrefsManager.LeaveTime = time;
            PlayerPrefsManager.CloseTime = time;
            CultureInfo.CurrentCulture = new CultureInfo("en-US");
            Assert.Equal((time, time), (PlayerPrefsManager.LeaveTime, PlayerPrefsManager.CloseTime));
        }
        finally
        {
            CultureInfo.CurrentCulture = culture;
        }
    }
}

/// <summary>A store that answers paid: its products have receipts as given, and a purchase goes through.</summary>
public class PaidStore : IStoreController, IExtensionProvider, IAppleExtensions
{
    private readonly PurchaserManager purchaser;

    public PaidStore(PurchaserManager purchaser, params string[] paid)
    {
        this.purchaser = purchaser;
        // There are twelve products, ccbox1 to ccbox9 and ccspeed1 to ccspeed3, and only ids
        // passed in paid get a receipt. The constructor hands the store to the purchaser at once
        // through OnInitialized.
        string[] ids = Enumerable.Range(1, 9).Select(i => "ccbox" + i).Concat(Enumerable.Range(1, 3).Select(i => "ccspeed" + i)).ToArray();
        products = new ProductCollection(ids.Select(id => new Product(id, ProductType.NonConsumable, paid.Contains(id))).ToList());
        purchaser.OnInitialized(this, this);
    }

    public ProductCollection products { get; }

    public void InitiatePurchase(Product product)
    {
        // Each purchase goes straight to ProcessPurchase, so it goes through within the call.
        purchaser.ProcessPurchase(new PurchaseEventArgs(product));
    }

    public T GetExtension<T>() where T : IStoreExtension
    {
        return (T)(object)this;
    }

    public void RestoreTransactions(Action<bool> callback)
    {
        callback(true);
    }
}

[Collection("InProcess")]
public class PurchaserTests
{
    public PurchaserTests()
    {
        Stage.Load();
    }

    private static PurchaserManager NewPurchaser()
    {
        return new GameObject("P").AddComponent<PurchaserManager>();
    }

    [Theory]
    [InlineData(true, 1, true)]
    [InlineData(true, 9, true)]
    [InlineData(true, 10, false)]
    [InlineData(false, 3, true)]
    [InlineData(false, 0, false)]
    public void PaidProductRunsItsAfterDo(bool box, int level, bool bought)
    {
        // The cases sit at both ends of the ids PaidStore carries. Box levels 1 and 9 and speed 3
        // are expected to buy, while box level 10 and speed 0 are not.
        PurchaserManager purchaser = NewPurchaser();
        new PaidStore(purchaser);
        var done = new List<string>();
        if (box)
            purchaser.BuyUpgradeBuilding(level, () => done.Add("box"));
        else
            purchaser.BuySpawnTime(level, () => done.Add("speed"));
        Assert.Equal(bought ? new[] { box ? "box" : "speed" } : new string[0], done);
    }

    [Fact]
    public void UnpaidStoreNeverRunsAfterDo()
    {
        // No PaidStore is attached, and the expectations match the unpaid stub store, where every
        // purchase fails and no product has a receipt.
        PurchaserManager purchaser = NewPurchaser();
        bool done = false;
        purchaser.BuyUpgradeBuilding(1, () => done = true);
        purchaser.BuySpawnTime(1, () => done = true);
        Assert.False(done);
        Assert.False(purchaser.ProductHasReceipt("ccbox1"));
    }

    [Fact]
    public void ProductPriceFromStoreElseBuy()
    {
        PurchaserManager purchaser = NewPurchaser();
        // $0.99 is the stub store's fixed price; ccbox1b is no product id, so its price falls back
        // to Buy.
        Assert.Equal(("$0.99", "Buy"), (purchaser.ProductPrice("ccspeed2"), purchaser.ProductPrice("ccbox1b")));
    }

    [Theory]
    [InlineData("ccbox3", 4, 10)]
    [InlineData("ccspeed2", 1, 3)]
    [InlineData("", 1, 10)]
    public void RestoreSetsUpgradesFromReceipts(string paid, int minLevel, int spawnTime)
    {
        // Starting from 6 and 5 shows that a restore overwrites both values. A ccbox3 receipt
        // gives MinLevel 4, a ccspeed2 receipt gives SpawnTime 3, and with no receipt they go back
        // to 1 and 10.
        PlayerPrefsManager.MinLevel = 6;
        PlayerPrefsManager.SpawnTime = 5;
        PurchaserManager purchaser = NewPurchaser();
        new PaidStore(purchaser, paid);
        purchaser.RestorePurchases();
        Assert.Equal((minLevel, spawnTime), (PlayerPrefsManager.MinLevel, PlayerPrefsManager.SpawnTime));
    }
}
