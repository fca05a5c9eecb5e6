// Offers: the promotions that PromoteManager pops on "Main" loads, the limited sale, the piggy bank
// (break and free claim) and the subscription, on the shipped and served business configs.
using System.Globalization;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Purchasing;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class OfferTests
{
    /// <summary>
    /// Read from AppFacade on each use, so after Restart it gives the new game's data manager. The
    /// reference StartInMain returns belongs to the first start only.
    /// </summary>
    static DataManager Data => AppFacade.Instance.GetDataManager();


    /// <summary>First start: the privacy notice accepted, "Main" open and the served business config applied.</summary>
    static DataManager StartInMain(GameWorld world)
    {
        world.Start();
        StartUpTests.AcceptPrivacyNotice(world);
        // Waits for three things: Main active, the promote manager present and showing, and the
        // purchaser initialized. Only then can offers and purchases be exercised.
        Assert.True(world.RunUntil(() => SceneManager.GetActiveScene().name == "Main" && AppFacade.Instance.GetPromoteManager()?.isShow == true
            && AppFacade.Instance.GetPurchaserManager().IsInitialized()));
        return Data;
    }

    /// <summary>"Main" loads again (as after a level), at the given level index.</summary>
    static void PlayMain(GameWorld world, int unlockAbsLevel)
    {
        // The level index is written before the load because the promotions are checked as Main
        // loads. Five frames give the load and any popup time to appear.
        Data.LevelData.unlockAbsLevel = unlockAbsLevel;
        SceneManager.LoadScene("Main");
        world.Frames(5);
    }

    static void Tap(Button button)
    {
        // Button.OnPointerClick fires onClick only when the button is active and interactable and
        // the event's button is the left one, which a new PointerEventData is by default.
        button.OnPointerClick(new PointerEventData());
    }

    /// <summary>The claim button is wired to Claim in the dialog's prefab.</summary>
    static void TapClaim(ShopPiggyBankClaimItem claim)
    {
        // Claim is called only when the button is active in the hierarchy and interactable, so a
        // tap on a disabled claim does nothing.
        if (claim.claimButton.gameObject.activeInHierarchy && claim.claimButton.interactable) claim.Claim();
    }

    static T Shown<T>() where T : Dialog
    {
        // FindObjectsOfType returns only active objects, and the activeSelf filter also drops
        // dialogs whose own object is hidden. Null means no such dialog is showing.
        return Object.FindObjectsOfType<T>().FirstOrDefault(d => d.gameObject.activeSelf);
    }

    [Fact]
    public void APromotionPopsFromItsLevelAndNoMoreOftenThanTheDailyCount()
    {
        using var world = new GameWorld();
        var data = StartInMain(world);
        PlayMain(world, 2);
        // At index 2 nothing pops. At 4 the first promotion pops on two loads, and a third load is
        // blocked once the daily count reaches 2.
        Assert.Null(Shown<PromoteDialog>());

        PlayMain(world, 4);
        Assert.Equal("promotion_pack_1", Shown<PromoteDialog>().promotionItem.iapItem.productId);
        PlayMain(world, 4);
        Assert.NotNull(Shown<PromoteDialog>());
        Assert.Equal(1, data.ShopData.PromotePopupProgress);
        PlayMain(world, 4);
        Assert.Null(Shown<PromoteDialog>());
        Assert.Equal(2, data.ShopData.PromotePopupTimesPerDay);
        Assert.Empty(Engine.LoggedExceptions);
    }

    [Fact]
    public void TheLimitedSaleStartsFromItsSlotShowsItsButtonEndsAfterItsHoursAndComesBackAfterItsGap()
    {
        using var world = new GameWorld();
        var data = StartInMain(world);
        var button = Object.FindObjectOfType<ShopLimitSaleButton>();
        // Before the sale starts, its shop button is hidden.
        Assert.False(button.button.gameObject.activeSelf);

        // PromotePopupProgress 3 makes the next Main load pop the limited sale.
        data.ShopData.PromotePopupProgress = 3;
        PlayMain(world, 4);
        Assert.NotNull(Shown<LimitSaleDialog>());
        Assert.True(data.ShopData.LimitSaleIsActive);
        button = Object.FindObjectOfType<ShopLimitSaleButton>();
        Assert.True(button.button.gameObject.activeSelf);
        // A sale just started shows under 24 hours left, as 23:59:ss.
        Assert.StartsWith("23:59:", button.clockText.textClock.text);

        // A later start, seconds before the sale's 24 hours are over.
        data.ShopData.LimitSaleActiveTime = DateTime.Now.AddHours(-24).AddSeconds(15);
        world.Restart();
        // After Restart the game lands on Home, not Main.
        Assert.True(world.RunUntil(() => SceneManager.GetActiveScene().name == "Home" && AppFacade.Instance.GetPromoteManager()?.isShow == true));
        button = Object.FindObjectOfType<ShopLimitSaleButton>();
        Assert.True(button.button.gameObject.activeSelf);
        // The clock runs out within the session: the sale ends, its button hides and the remaining
        // time reads 0.
        Assert.True(world.RunUntil(() => !Data.ShopData.LimitSaleIsActive));
        Assert.False(button.button.gameObject.activeSelf);
        Assert.Equal(0, AppFacade.Instance.GetPromoteManager().limitSaleRemainingTime);

        // Within its 48-hour gap the slot is passed over; after it the sale comes back.
        Data.ShopData.PromotePopupProgress = 3;
        PlayMain(world, 4);
        Assert.Null(Shown<LimitSaleDialog>());
        Assert.Equal("promotion_pack_1", Shown<PromoteDialog>().promotionItem.iapItem.productId);
        // The daily count is reset so a pop is allowed. 73 hours since activation is past 24 hours
        // of sale plus the 48-hour gap (72), so the sale pops again.
        Data.ShopData.PromotePopupTimesPerDay = 0;
        Data.ShopData.PromotePopupProgress = 3;
        Data.ShopData.LimitSaleActiveTime = DateTime.Now.AddHours(-73);
        PlayMain(world, 4);
        Assert.NotNull(Shown<LimitSaleDialog>());
        Assert.True(Data.ShopData.LimitSaleIsActive);
        Assert.Empty(Engine.LoggedExceptions);
    }

    [Fact]
    public void BreakingThePiggyBankCreditsExactlyTheAmountShownAndTheLastBreakTurnsItOff()
    {
        using var world = new GameWorld();
        var data = StartInMain(world);
        data.PiggyBankData.CurrencyBalance = 1001;   // nothing fills the bank (FlowerScore has no writer)
        data.PiggyBankData.PurchaseCount = 2;        // two of its three breaks done
        PlayMain(world, 5);
        Assert.True(data.PiggyBankData.IsActive);
        var offer = (ShopPiggyBankItem)Shown<PiggyBankDialog>().promotionItemList[0];
        Assert.Equal("1501", offer.textCoins.text);   // 1001 coins × 1.5

        int coins = data.CurrencyData.CurrentBalance;
        // StandInStore.Paid and AcceptReceipts let the purchase go through. Paid is reset in
        // finally so a failed wait leaves no paid store for later tests.
        StandInStore.Paid = true;
        world.Server.AcceptReceipts = true;
        try
        {
            Tap(offer.GetComponent<Button>());
            Assert.True(world.RunUntil(() => data.PiggyBankData.CurrencyBalance == 0));
        }
        finally { StandInStore.Paid = false; }
        // The balance grows by exactly the shown 1501. The bank switches off after its third
        // break, and the saved list is an empty JSON array.
        Assert.Equal(coins + 1501, data.CurrencyData.CurrentBalance);
        Assert.False(data.PiggyBankData.IsActive);
        Assert.Equal("[]", UPlayerPrefs.GetString("pb_s_iaplist", null));

        // A later Main load does not bring the bank back.
        PlayMain(world, 6);
        Assert.False(data.PiggyBankData.IsActive);
        Assert.Null(Shown<PiggyBankDialog>());
    }

    [Fact]
    public void AFreeClaimPaysOnceAndNotAgainBeforeItsServerTimedCooldown()
    {
        using var world = new GameWorld();
        var data = StartInMain(world);
        data.PiggyBankData.CurrencyBalance = 3000;
        PlayMain(world, 5);
        var claim = (ShopPiggyBankClaimItem)Shown<PiggyBankDialog>().claimItem;
        int coins = data.CurrencyData.CurrentBalance;
        TapClaim(claim);
        // The free claim moves the whole 3000 bank balance into coins, empties the bank, and then
        // shows its cooldown clock.
        Assert.True(world.RunUntil(() => data.CurrencyData.CurrentBalance == coins + 3000));
        Assert.Equal(0, data.PiggyBankData.CurrencyBalance);
        Assert.True(world.RunUntil(() => claim.textClock.gameObject.activeSelf));

        // Full again, reopened within the cooldown: the claim waits for its clock.
        data.PiggyBankData.CurrencyBalance = 3000;
        // ShowDialog's result is cast to PiggyBankDialog to reach the claim item of the dialog now
        // open.
        claim = (ShopPiggyBankClaimItem)((PiggyBankDialog)UiManager.Instance.ShowDialog(DialogType.ShopPiggyBankDialog)).claimItem;
        Assert.True(world.RunUntil(() => claim.textClock.gameObject.activeSelf && !claim.claimObject.activeSelf));
        TapClaim(claim);
        // Thirty frames pass and the balance is still the first claim's total.
        world.Frames(30);
        Assert.Equal(coins + 3000, data.CurrencyData.CurrentBalance);

        // After the cooldown, but with no server to give the claim's time, nothing is paid.
        data.PiggyBankData.ClaimTime = DateTime.Now.AddHours(-3);
        claim = (ShopPiggyBankClaimItem)((PiggyBankDialog)UiManager.Instance.ShowDialog(DialogType.ShopPiggyBankDialog)).claimItem;
        Assert.True(world.RunUntil(() => claim.claimButton.interactable && !claim.textClock.gameObject.activeSelf));
        // With the server stopped before the tap, the claim gets no time: the balance stays and
        // FreeClaimTimes stays 1.
        world.StopServer();
        TapClaim(claim);
        world.Frames(60);
        Assert.Equal(coins + 3000, data.CurrencyData.CurrentBalance);
        Assert.Equal(1, data.PiggyBankData.FreeClaimTimes);

        // Online again, the clock runs out in the open dialog; the claim pays and the next
        // cooldown counts down one second a second.
        world.StartServer();
        // 7198 seconds ago is two seconds short of two hours, so the clock shows first and the
        // button turns interactable within the open dialog.
        data.PiggyBankData.ClaimTime = DateTime.Now.AddSeconds(-7198);
        claim = (ShopPiggyBankClaimItem)((PiggyBankDialog)UiManager.Instance.ShowDialog(DialogType.ShopPiggyBankDialog)).claimItem;
        Assert.True(world.RunUntil(() => claim.textClock.gameObject.activeSelf));
        Assert.True(world.RunUntil(() => claim.claimButton.interactable));
        TapClaim(claim);
        Assert.True(world.RunUntil(() => data.CurrencyData.CurrentBalance == coins + 6000));
        world.Frames(31);
        // The new cooldown is read after 31 frames. 300 frames later it must be about 10 seconds
        // lower, one second either way for the clock's rounding.
        var clock = TimeSpan.Parse(claim.textClock.text);
        world.Frames(300);
        Assert.InRange((clock - TimeSpan.Parse(claim.textClock.text)).TotalSeconds, 9, 11);
    }

    [Fact]
    public void OnADeviceWithCommaDecimalsTheOffersReadTheirConfigNumbersAndTheClaimTimeSavedBeforeAChange()
    {
        // The culture is saved and restored in finally so the comma setting does not leak into
        // other tests.
        var culture = CultureInfo.CurrentCulture;
        try
        {
            CultureInfo.CurrentCulture = new CultureInfo("de-DE");
            using var world = new GameWorld();
            var data = StartInMain(world);

            // The piggy bank's multiple 1.5 and price 2.99.
            data.PiggyBankData.CurrencyBalance = 1001;
            PlayMain(world, 5);
            var offer = (ShopPiggyBankItem)Shown<PiggyBankDialog>().promotionItemList[0];
            Assert.Equal("1501", offer.textCoins.text);
            Assert.Equal("151%", offer.textMore.text);

            // A limited sale configured for half an hour.
            data.BusinessBehaviorData.BusinessData.IapStore.ConvertToThis(new JsIapStore { LimitedOfferExistTime = "0.5" });
            data.ShopData.PromotePopupProgress = 3;
            PlayMain(world, 4);
            Assert.NotNull(Shown<LimitSaleDialog>());
            Assert.StartsWith("00:29:", Object.FindObjectOfType<ShopLimitSaleButton>().clockText.textClock.text);
            Assert.Empty(Engine.LoggedExceptions);

            // A claim time saved while the device was set to English, read again (as at a start) once it is German.
            var claimTime = new DateTime(2024, 12, 18, 21, 34, 5);
            // The claim time is written under en-US and read by a fresh PiggyBankData under de-DE;
            // Initilize must give back the same instant.
            CultureInfo.CurrentCulture = new CultureInfo("en-US");
            data.PiggyBankData.ClaimTime = claimTime;
            CultureInfo.CurrentCulture = new CultureInfo("de-DE");
            var read = new PiggyBankData();
            read.Initilize();
            Assert.Equal(claimTime, read.ClaimTime);
        }
        finally { CultureInfo.CurrentCulture = culture; }
    }

    [Fact]
    public void APaidSubscriptionSetsTheFlagAndGrantsAWordHintAfterSixHoursAlsoInALaterSession()
    {
        using var world = new GameWorld();
        var data = StartInMain(world);
        // Progress 2 makes the next Main load show the subscription dialog.
        data.ShopData.PromotePopupProgress = 2;
        PlayMain(world, 4);
        var dialog = Shown<SubscriptionDialog>();
        StandInStore.Paid = true;
        world.Server.AcceptReceipts = true;
        try
        {
            Tap(dialog.promotionItem.GetComponent<Button>());
            Assert.True(world.RunUntil(() => data.PlayerData.IsSubscription));
        }
        finally { StandInStore.Paid = false; }
        world.Frames(60);
        int hints = data.SkillData.WordHintRemainCount;
        // One frame spanning 6 × 3600 = 21600 seconds, then two more frames for the grant to land:
        // one more word hint.
        Engine.Frame(6 * 3600);
        world.Frames(2);
        Assert.Equal(hints + 1, data.SkillData.WordHintRemainCount);
        // The same grant follows a restart, read through Data since that world has a new data
        // manager.
        world.Restart();
        Assert.True(world.RunUntil(() => AppFacade.Instance.GetPromoteManager()?.isShow == true));
        world.Frames(60);
        hints = Data.SkillData.WordHintRemainCount;
        Engine.Frame(6 * 3600);
        world.Frames(2);
        Assert.Equal(hints + 1, Data.SkillData.WordHintRemainCount);
    }
}
