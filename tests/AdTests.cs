/*
 * Drives the game's ad manager inside a GameWorld and checks what reaches the ad library class
 * ADManager. It covers the user tag and interstitial limits from the config, which placements open
 * at which level and after which cooldown, the coin and wrong-answer rules, what a watched video
 * pays, when interstitials and the banner show, and how the video count survives restarts. Three
 * helpers start a run in different ways: a full start that waits for the deferred Init to apply a
 * config, a start that only waits for the manager, and a start that then calls Init itself. Data
 * and Ads are looked up again on each use, so after world.Restart they follow the new run.
 */
using com.valdazo.adlib;
using com.words.game.wordguess.ads;
using UnityEngine;
using Xunit;

public class AdTests
{
    /// <summary>
    /// Expression-bodied, not cached: each read goes through AppFacade.Instance again, so a test
    /// that restarts the world reads the managers of the new run, not stale ones.
    /// </summary>
    static DataManager Data => AppFacade.Instance.GetDataManager();
    static AdManager Ads => AppFacade.Instance.GetAdManager();

    /// <summary>First start until the ad manager's deferred Init has run and a config was applied.</summary>
    static void StartUntilAdsInitialised(GameWorld world)
    {
        world.Start();
        StartUpTests.AcceptPrivacyNotice(world);
        // A non-null UserType together with a positive InterstitialMaxShowTimes is taken as the
        // sign that a config reached the library; the 60-second limit is real time, and RunUntil
        // slows game time while requests are pending.
        Assert.True(world.RunUntil(() => ADManager.UserType != null && ADManager.InterstitialMaxShowTimes > 0, 60));
    }

    /// <summary>Runs a (re)start until the game has added the ad manager and started it.</summary>
    static void RunUntilAdManager(GameWorld world)
    {
        // Ads stays null until the game has added the ad manager; the extra frame lets the manager
        // start before the test uses it.
        Assert.True(world.RunUntil(() => Ads != null));
        world.Frames(1);
    }

    /// <summary>Without waiting for the deferred Init, a caller runs it (it is public).</summary>
    static void StartAndInitAds(GameWorld world)
    {
        world.Start();
        RunUntilAdManager(world);
        // Calls the public Init at once instead of waiting for the deferred call, so availability
        // checks can run on the next line.
        Ads.Init();
    }

    [Fact]
    public void TheLibraryGetsTheTagAndLimitsAndAWatchedShopVideoPaysItsCoinsOnce()
    {
        using var world = new GameWorld();
        StartUntilAdsInitialised(world);
        Assert.True(AdUtil.Initialized);
        Assert.Equal("campaign", ADManager.UserType);
        Assert.Equal(60000, ADManager.InterstitialIntervalMs);
        Assert.Equal(10, ADManager.InterstitialMaxShowTimes);

        // Level 3 is set before the check because shop video availability depends on the current
        // level.
        Data.LevelData.currentLevel = 3;
        int coins = Data.CurrencyData.CurrentBalance;
        Assert.True(Ads.ShopVideoIsAvailable());
        Assert.True(Ads.ShowShopRewardVideo());
        // The coins arrive on a later frame, so the test first waits for any change of balance;
        // the 10 further frames give a second payment time to appear, and the balance must still
        // be exactly 25 higher with VideoShowTimes at 1.
        Assert.True(world.RunUntil(() => Data.CurrencyData.CurrentBalance != coins));
        world.Frames(10);
        Assert.Equal(coins + 25, Data.CurrencyData.CurrentBalance);
        Assert.Equal(1, Ads.Data.VideoShowTimes);
        Assert.Empty(Engine.LoggedExceptions);
    }

    [Fact]
    public void APlacementOpensAtItsBeginLevelAndAfterItsCooldownAndAHintVideoPaysOneHint()
    {
        using var world = new GameWorld(server: false);
        StartAndInitAds(world);
        // The cooldown is lowered to 1 so that the wait at the end of the test ends within its
        // 5-second limit.
        Data.BusinessBehaviorData.BusinessData.ConfigADs.GamePlayRewardVideoConfig.VideoWaitTime = 1;
        Data.LevelData.currentLevel = 4;
        // Closed at level 4 and open at level 5, so the game-play video's begin level in this
        // config is 5.
        Assert.False(Ads.GameVideoIsAvailable());
        Data.LevelData.currentLevel = 5;
        Assert.True(Ads.GameVideoIsAvailable());

        int hints = Data.SkillData.NormalHintRemainCount, coins = Data.CurrencyData.CurrentBalance;
        Ads.ShowGameRewardVideo();
        Assert.True(world.RunUntil(() => Data.SkillData.NormalHintRemainCount != hints));
        // Right after a video the placement is in its cooldown, yet GameVideoIsAvailable(true)
        // answers true, so the argument makes the check leave the cooldown out.
        Assert.False(Ads.GameVideoIsAvailable());
        Assert.True(Ads.GameVideoIsAvailable(true));
        Assert.True(world.RunUntil(() => Ads.GameVideoIsAvailable(), 5));
        // The reward is exactly one normal hint, and the coin balance is untouched.
        Assert.Equal(hints + 1, Data.SkillData.NormalHintRemainCount);
        Assert.Equal(coins, Data.CurrencyData.CurrentBalance);
    }

    [Fact]
    public void LackCoinAndWrongWordVideosFollowTheirCoinCloseAndWrongAnswerRules()
    {
        using var world = new GameWorld(server: false);
        world.Start();
        RunUntilAdManager(world);
        Data.LevelData.currentLevel = 6;
        // 39 coins is just under the 40-coin line that the lack-of-coins video checks.
        Data.CurrencyData.SetBalance(39);

        // Lack of coins (below 40), once the promote dialog was closed twice.
        Data.PlayerData.PromoteDialogCloseTimes = 1;
        // One close of the promote dialog is not enough, two are; raising the balance to 40 closes
        // the video again, so the coin test is strictly below 40.
        Assert.False(Ads.LackCoinVideoIsAvailable());
        Data.PlayerData.PromoteDialogCloseTimes = 2;
        Assert.True(Ads.LackCoinVideoIsAvailable());
        Data.CurrencyData.SetBalance(40);
        Assert.False(Ads.LackCoinVideoIsAvailable());

        // Wrong word: at the 6th wrong answer, then every 4th; a right answer starts again.
        var available = new List<bool>();
        // Each of the ten wrong answers records whether the video is open right after it.
        for (int i = 1; i <= 10; i++)
        {
            Ads.OnPlayerMakeAnswer(false);
            available.Add(Ads.WrongWordVideoIsAvailable());
        }
        // Select turns each open flag into its 1-based answer number and each closed one into 0,
        // and Where drops the zeros; flags true at indexes 5 and 9 give {6, 10}.
        Assert.Equal(new[] { 6, 10 }, available.Select((a, i) => a ? i + 1 : 0).Where(n => n > 0));
        // A right answer restarts the count, so a single wrong answer after it leaves the video
        // closed.
        Ads.OnPlayerMakeAnswer(true);
        Ads.OnPlayerMakeAnswer(false);
        Assert.False(Ads.WrongWordVideoIsAvailable());
        // With 41 coins, five more wrong answers make six in a row since the reset, which would
        // open the video at 40 or below; it stays closed, so this video also depends on the
        // balance.
        Data.CurrencyData.SetBalance(41);
        for (int i = 0; i < 5; i++) Ads.OnPlayerMakeAnswer(false);
        Assert.False(Ads.WrongWordVideoIsAvailable());
    }

    [Fact]
    public void InterstitialsAndTheBannerFollowTheirBeginLevelsAndRemoveAdsStopsThem()
    {
        using var world = new GameWorld(server: false);
        world.Start();
        RunUntilAdManager(world);
        // Counts library calls whose text starts with showInterstitial, so the totals before and
        // after each step can be compared.
        var shown = () => ADManager.Calls.Count(c => c.StartsWith("showInterstitial"));

        // Level 4 is under the begin level of both the interstitial and the banner, so neither may
        // show.
        Data.LevelData.currentLevel = 4;
        Ads.ShowInterstitial();
        EventUtil.EventDispatcher.TriggerEvent(GlobalEvents.ShowBanner);
        // 30 frames are one second of game time, enough for a show that happens on a later frame.
        world.Frames(30);
        Assert.Equal(0, shown());
        Assert.False(ADManager.BannerShown);

        // At level 8 both begin levels are passed: one interstitial is shown and the banner
        // appears until HideBanner.
        Data.LevelData.currentLevel = 8;
        Ads.ShowInterstitial();
        EventUtil.EventDispatcher.TriggerEvent(GlobalEvents.ShowBanner);
        world.Frames(30);
        Assert.Equal(1, shown());
        Assert.True(ADManager.BannerShown);
        EventUtil.EventDispatcher.TriggerEvent(GlobalEvents.HideBanner);
        Assert.False(ADManager.BannerShown);

        // What the store does when remove-ads is bought.
        Data.PlayerData.IsRemoveAd = true;
        EventUtil.EventDispatcher.TriggerEvent(GlobalEvents.PurchaseSuccessful, new IapItem());
        Assert.False(ADManager.AdEnabled);
        Ads.ShowInterstitial();
        EventUtil.EventDispatcher.TriggerEvent(GlobalEvents.ShowBanner);
        world.Frames(30);
        Assert.Equal(1, shown());
        Assert.False(ADManager.BannerShown);
    }

    [Fact]
    public void TheVideoCountResetsOnceTheCycleHoursHavePassedAcrossARestart()
    {
        using var world = new GameWorld(server: false);
        StartAndInitAds(world);
        Data.LevelData.currentLevel = 3;
        // Ten shop videos use up the limit; two frames after each let the reward finish before the
        // next check.
        for (int i = 0; i < 10; i++)
        {
            Assert.True(Ads.ShopVideoIsAvailable());
            Ads.ShowShopRewardVideo();
            world.Frames(2);
        }
        Assert.False(Ads.ShopVideoIsAvailable());

        // Restart keeps the data folder, so the used-up count is loaded again and the shop video
        // stays closed.
        world.Restart();
        RunUntilAdManager(world);
        Assert.False(Ads.ShopVideoIsAvailable());

        // A day later: the saved cycle start is 25 hours old (24-hour cycle).
        const string key = "ad_last_reset_date";
        // The date is moved only if the game saved one; GetUPlayerPrefsDate falls back to
        // DateTime.Now, and subtracting 25 hours puts the saved start beyond the cycle.
        if (UPlayerPrefs.HasKey(key))
            Utils.SetUPlayerPrefsDate(key, Utils.GetUPlayerPrefsDate(key, DateTime.Now).AddHours(-25));
        world.Restart();
        RunUntilAdManager(world);
        // On this start the cycle has run out, so the count is reset to 0 and the shop video opens
        // again.
        Assert.True(Ads.ShopVideoIsAvailable());
        Assert.Equal(0, Ads.Data.VideoShowTimes);
    }
}
