/*
 * Checks how the player's business tag is chosen and kept: from the install's conversion answer,
 * the online rules on install age, tags locked from the console, store clicks and purchases. A new
 * tag loads the config of the same name. TagIs holds only when PlayerTag and the loaded config's
 * name agree, so a tag whose config has not loaded yet does not count. StartTagged waits for the
 * online rules and the conversion data and so comes first. The last tests cover exception reports
 * to the server's error log and the daily counters across days.
 */
using Com.Beta.SDK;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class PlayerTagTests
{
    static DataManager Data => AppFacade.Instance.GetDataManager();

    /// <summary>
    /// Data is null until the data manager exists, so the check is false rather than throwing early
    /// in the start.
    /// </summary>
    static bool TagIs(string tag) => Data != null && Data.BusinessBehaviorData.PlayerTag == tag && Data.BusinessBehaviorData.BusinessData.ConfigName == tag;

    /// <summary>Starts a first run up to the level screen, the online tag rules and AppsFlyer's organic answer in.</summary>
    static void StartTagged(GameWorld world)
    {
        world.Start();
        StartUpTests.AcceptPrivacyNotice(world);
        Assert.True(world.RunUntil(() => SceneManager.GetActiveScene().name == "Main" && Data.tagData.loadonlineConfig && Data.AdData.IsHasConversionData));
    }

    [Fact]
    public void AnUnattributedPlayerIsCampaignAndBecomesUserFreeOnceTheOnlineConditionIsMet()
    {
        using var world = new GameWorld();
        StartTagged(world);
        Assert.True(TagIs("campaign"));

        // An install 14 days and one minute old meets the online condition, so the restart re-tags
        // the player to user_free.
        UPlayerPrefs.SetString("InstallTime", DateTime.Now.AddDays(-14).AddMinutes(-1).ToString());
        world.Restart();
        Assert.True(world.RunUntil(() => TagIs("user_free")));
        // The change also goes out as an analytics event with the new tag under "campaign".
        Assert.Contains(GameAnalytics.Events, e => e.Name == "shop_user_type_change" && e.Parameters["campaign"] == "user_free");
        Assert.Empty(Engine.LoggedExceptions);
    }

    [Fact]
    public void ATagLockedInTheConsoleHoldsAfterARestartAgainstTheTagRules()
    {
        using var world = new GameWorld();
        StartTagged(world);
        UiManager.Instance.ShowDialog(DialogType.ConsoleDialog);
        world.Frames(1);
        var console = Object.FindObjectOfType<ConsoleDialog>();
        // The console command with argument "3"; the wait shows it ends at highiap.
        ServiceTests.Command(console, "锁定TAG", "3");
        Assert.True(world.RunUntil(() => TagIs("highiap")));

        // An install 31 days old would have the rules move the tag; the locked highiap holds
        // instead.
        UPlayerPrefs.SetString("InstallTime", DateTime.Now.AddDays(-31).ToString());
        world.Restart();
        Assert.True(world.RunUntil(() => SceneManager.GetActiveScene().name == "Home" && Data.tagData.loadonlineConfig && Data.AdData.IsHasConversionData));
        world.Frames(30);
        Assert.True(TagIs("highiap"));

        // A locked tag that no shipped config is made for: the start still reaches Home, and a
        // later lock to another tag loads that tag's config.
        UiManager.Instance.ShowDialog(DialogType.ConsoleDialog);
        world.Frames(1);
        // Argument "6" locks pay_low. Only PlayerTag is checked, since no shipped config carries
        // that name and TagIs would stay false.
        ServiceTests.Command(Object.FindObjectOfType<ConsoleDialog>(), "锁定TAG", "6");
        world.Restart();
        Assert.True(world.RunUntil(() => SceneManager.GetActiveScene().name == "Home" && Data.BusinessBehaviorData.PlayerTag == "pay_low"));
        UiManager.Instance.ShowDialog(DialogType.ConsoleDialog);
        world.Frames(1);
        ServiceTests.Command(Object.FindObjectOfType<ConsoleDialog>(), "锁定TAG", "3");
        Assert.True(world.RunUntil(() => TagIs("highiap")));
        Assert.Empty(Engine.LoggedExceptions);
    }

    [Fact]
    public void StoreItemClicksRaiseACampaignPlayerToHighiapAndAMissingRuleBreaksNothing()
    {
        using var world = new GameWorld();
        StartTagged(world);
        // The rules must run with CampaignToFreeCondition null.
        Data.tagData.data.CampaignToFreeCondition = null;
        // Four clicks leave the tag at campaign; the fifth raises it to highiap.
        for (int i = 0; i < 4; i++) Data.BusinessBehaviorData.RecordPlayerClickIap("coins_pack_" + (i + 1));
        Assert.Equal("campaign", Data.BusinessBehaviorData.PlayerTag);
        Data.BusinessBehaviorData.SetBussinessUrl("highiap", string.Empty);   // no online highiap config: the shipped one
        Data.BusinessBehaviorData.RecordPlayerClickIap("coins_pack_1");
        Assert.True(world.RunUntil(() => TagIs("highiap")));
        Assert.Equal(5, com.valdazo.adlib.ADManager.InterstitialMaxShowTimes);
    }

    /// <summary>What PurchaserManager and CustomIapEventHandler do once the server validated a purchase
    /// (the paid billing flow runs only in the first game of a test process: PurchaserManager keeps its
    /// store controller in static fields).</summary>
    static void RecordPurchase(string productId)
    {
        // The success event carries the store item. Then come the purchased list, re-tagging from
        // the new spend, and the purchase report.
        var item = Data.BusinessBehaviorData.BusinessData.IapStore.GetIapItemById(productId);
        EventUtil.EventDispatcher.TriggerEvent(GlobalEvents.PurchaseSuccessful, item);
        Data.ShopData.AddPurchasedItem(productId);
        Data.BusinessBehaviorData.ReTaggingPlayerOwingtoPay();
        ReportDataManager.PurchaseSuccess(item);
    }

    [Fact]
    public void PurchasesThatPassASpendRangeMoveTheTagAndLoadItsConfigAndAreReported()
    {
        using var world = new GameWorld();
        // On a device whose decimal mark is a comma, the dot prices still read as dollars.
        var culture = System.Globalization.CultureInfo.CurrentCulture;
        System.Globalization.CultureInfo.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
        try
        {
            StartTagged(world);
            // Two purchases: the first moves the tag to highiap, the second to superhighiap.
            RecordPurchase("coins_pack_5");
            Assert.True(world.RunUntil(() => TagIs("highiap")));
            RecordPurchase("coins_pack_6");
            Assert.True(world.RunUntil(() => TagIs("superhighiap")));

            var buy = GameAnalytics.Events.Last(e => e.Name == "buyiap").Parameters;
            // Precision 2 compares to two decimal places.
            Assert.Equal(69.98f, float.Parse(buy["maxpay"]), 2);
            Assert.Equal("superhighiap", buy["playerTag"]);
            Assert.True(buy.ContainsKey("abslevel") && buy.ContainsKey("Installdays"));
            // Exactly these two Firebase purchase events, in this order.
            Assert.Equal(new[] { "Purchase20", "Purchase50" }, GameAnalytics.Events.Where(e => e.Firebase && e.Name.StartsWith("Purchase")).Select(e => e.Name));
        }
        finally { System.Globalization.CultureInfo.CurrentCulture = culture; }
    }

    [Fact]
    public void ConversionDataOfANonOrganicInstallSetsTheCampaignAttributionOnce()
    {
        using var world = new GameWorld();
        // A non-organic answer stores the raw JSON, takes the campaign name as the channel, and
        // sets lowcampaign as both current and first tag.
        var install = "{\"af_status\":\"Non-organic\",\"media_source\":\"googleadwords_int\",\"campaign\":\"WordGame_lowcampaign_US\"}";
        AppsFlyer.ConversionData = install;
        world.Start();
        Assert.True(world.RunUntil(() => TagIs("lowcampaign")));
        Assert.Equal(install, Data.AdData.AppsflyerAllData);
        Assert.Equal("WordGame_lowcampaign_US", Data.AdData.ChannelConversion);
        Assert.Equal("lowcampaign", Data.BusinessBehaviorData.FirstTag);

        // After the restart the conversion data arrives again, yet the stored raw JSON and the tag
        // stay as first set.
        world.Restart();
        Assert.True(world.RunUntil(() => Data != null && Data.tagData.loadonlineConfig && AppsFlyer.ConversionDataObject != null));
        world.Frames(5);
        Assert.Equal(install, Data.AdData.AppsflyerAllData);
        Assert.True(TagIs("lowcampaign"));
    }

    [Fact]
    public void AChannelInTheHighiapListKeepsItsTag()
    {
        using var world = new GameWorld();
        AppsFlyer.ConversionData = "{\"af_status\":\"Non-organic\",\"campaign\":\"WordGame_UA_17\"}";
        world.Start();
        Assert.True(world.RunUntil(() => Data != null));
        // Nothing in the game fills the channel lists (DataManager.SourceData); set one as a config would.
        Data.SourceData.AppsflyerGroupIdsInHighIap = "WordGame_UA_17";
        Assert.True(world.RunUntil(() => TagIs("highiap")));
    }

    class Faulty : MonoBehaviour
    {
        /// <summary>
        /// m_Thrown is set before the throw, so only the first Update throws and later frames do
        /// nothing.
        /// </summary>
        bool m_Thrown;

        void Update()
        {
            if (m_Thrown) return;
            m_Thrown = true;
            throw new InvalidOperationException("faulty update");
        }
    }

    [Fact]
    public void AnExceptionLogReachesTheServersErrorLog()
    {
        using var world = new GameWorld();
        world.Start();
        // The faulty object is added only once AppRestartManager exists.
        Assert.True(world.RunUntil(() => AppFacade.Instance.GetManager<AppRestartManager>("AppRestartManager") != null));
        new GameObject("Faulty").AddComponent<Faulty>();
        Assert.True(world.RunUntil(() => world.Server.ErrorLogs.Length > 0));
        // The first error row is JSON: the message in errorType, the stack in errorLog, and appOS
        // ANDROID.
        var row = JObject.Parse(world.Server.ErrorLogs[0]);
        Assert.Contains("faulty update", (string)row["errorType"]);
        Assert.Contains("Faulty.Update", (string)row["errorLog"]);
        Assert.Equal("ANDROID", (string)row["appOS"]);
    }

    [Fact]
    public void ANewDayRaisesLoginDaysAndResetsTheDailyCounters()
    {
        using var world = new GameWorld(server: false);
        world.Start();
        world.Frames(3);
        // First day: LoginDays 0 and one continuous login day.
        Assert.Equal(0, Data.PlayerData.LoginDays);
        Assert.Equal(1, Data.localInfo.GetContinueLoginDays());
        Data.PlayerData.CompleteLevelPerDay = 3;
        Data.ShopData.PromotePopupTimesPerDay = 2;
        Data.PlayerData.IsPopupSpecialOffer = true;

        // A same-day restart keeps the daily counters.
        world.Restart();
        world.Frames(3);
        Assert.Equal(0, Data.PlayerData.LoginDays);
        Assert.Equal(3, Data.PlayerData.CompleteLevelPerDay);
        Assert.True(Data.PlayerData.IsPopupSpecialOffer);

        // With the reset time and the stored login day one day back, the next start is a new day:
        // LoginDays 1, daily counters 0, total and continuous login days 2.
        Data.PlayerData.ResetDataPerDayTime = DateTime.Now.AddDays(-1);
        UPlayerPrefs.SetString("PlayerLoginDay", Newtonsoft.Json.JsonConvert.SerializeObject(new[] { DateTime.Today.AddDays(-1).ToString() }));
        world.Restart();
        world.Frames(3);
        Assert.Equal(1, Data.PlayerData.LoginDays);
        Assert.Equal(0, Data.PlayerData.CompleteLevelPerDay);
        Assert.Equal(0, Data.ShopData.PromotePopupTimesPerDay);
        Assert.False(Data.PlayerData.IsPopupSpecialOffer);
        Assert.Equal(2, Data.localInfo.GetTotalLoginDays());
        Assert.Equal(2, Data.localInfo.GetContinueLoginDays());

        // A three-day gap raises LoginDays to 2 but resets the continuous count to 1.
        Data.PlayerData.ResetDataPerDayTime = DateTime.Now.AddDays(-3);
        UPlayerPrefs.SetString("PlayerLoginDay", Newtonsoft.Json.JsonConvert.SerializeObject(new[] { DateTime.Today.AddDays(-3).ToString() }));
        world.Restart();
        world.Frames(3);
        Assert.Equal(2, Data.PlayerData.LoginDays);
        Assert.Equal(1, Data.localInfo.GetContinueLoginDays());
    }
}
