/*
 * Tests the in-app store end to end. StartInLevel brings the game to level 1 with the purchaser
 * initialised, and OpenStore taps the coin counter and waits for the store's rows. Item finds a
 * row by product id and Tap presses its button. StandInStore sets shop prices and whether a
 * purchase gets paid, and world.Server.AcceptReceipts decides whether the server's receipt check
 * passes. A failed purchase shows its reason in UiManager's message dialog, which Message reads.
 * The tests cover an offline store, a validated coin pack, a refused receipt across a restart,
 * removing ads, and restoring a remove-ads purchase at the next start.
 */
using System.Reflection;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class ShopTests
{
    static DataManager Data => AppFacade.Instance.GetDataManager();


    /// <summary>First start: the privacy notice accepted, level 1 laid out, the store initialised.</summary>
    static void StartInLevel(GameWorld world)
    {
        world.Start();
        StartUpTests.AcceptPrivacyNotice(world);
        // All three conditions are needed: Main for the coin counter, and an initialised purchaser
        // before the store can list prices or sell.
        Assert.True(world.RunUntil(() => SceneManager.GetActiveScene().name == "Main" && Object.FindObjectOfType<CoinEntrance>() != null
            && AppFacade.Instance.GetPurchaserManager() != null && AppFacade.Instance.GetPurchaserManager().IsInitialized()));
    }

    /// <summary>The player taps the coin counter; the store lays out its rows.</summary>
    static StoreDialog OpenStore(GameWorld world)
    {
        Object.FindObjectOfType<CoinEntrance>().GetComponent<OpenDialogButton>().OnPointerClick(null);
        // A non-empty listPoolObj means the rows exist. Two more frames let them fill in their
        // texts before the store is returned.
        Assert.True(world.RunUntil(() => Object.FindObjectOfType<StoreDialog>() != null && Object.FindObjectOfType<StoreDialog>().listPoolObj.Count > 0));
        world.Frames(2);
        return Object.FindObjectOfType<StoreDialog>();
    }

    /// <summary>
    /// Single throws unless exactly one row carries the product id, so a missing or duplicated row
    /// fails the test.
    /// </summary>
    static ShopBaseItem Item(string productId) => Object.FindObjectsOfType<ShopBaseItem>().Single(i => i.iapItem.productId == productId);

    static void Tap(ShopBaseItem item) => item.GetComponent<Button>().OnPointerClick(null);

    static string Message => UiManager.Instance.MessageDialog.MsgText.text;

    [Fact]
    public void OfflineTheStoreShowsTheShippedItemsAtTheStorePricesAndAnUnpaidPurchaseFailsWithItsReason()
    {
        // Without the server the config request has failed before the purchaser starts.
        using var world = new GameWorld(server: false);
        // The price is set before start so the store reports it, and the row must show that string
        // unchanged.
        StandInStore.Prices["coins_pack_3"] = "4,59 €";
        StartInLevel(world);
        var store = OpenStore(world);

        var items = Object.FindObjectsOfType<ShopBaseItem>();
        // The ids are sorted, so the order FindObjectsOfType returns rows in does not matter.
        Assert.Equal(new[] { "coins_pack_1", "coins_pack_2", "coins_pack_3", "coins_pack_4", "coins_pack_5", "promotion_pack_1", "promotion_pack_2", "remove_ads" },
            items.Select(i => i.iapItem.productId).OrderBy(id => id));
        Assert.IsType<ShopNormalItem>(Item("remove_ads"));
        Assert.IsType<ShopSaleItem>(Item("promotion_pack_2"));
        Assert.Equal("4,59 €", Item("coins_pack_3").textPrice.text);
        Assert.Equal("900", ((ShopNormalItem)Item("coins_pack_3")).textCoins.text);

        int coins = Data.CurrencyData.CurrentBalance;
        Tap(Item("coins_pack_1"));
        // Right after the tap the store shows its loading cover and refuses to close until the
        // purchase ends.
        Assert.True(store.loadingObj.activeSelf);
        Assert.False(store.canClose);
        // Three frames let the unpaid purchase fail. Afterwards the balance, purchase records,
        // click flag, loading cover and close button must all be back as before, and the row
        // tappable again.
        world.Frames(3);
        Assert.Equal(Language.Get("Purchase_Failed_Des7"), Message);
        Assert.Equal(coins, Data.CurrencyData.CurrentBalance);
        Assert.Empty(Data.ShopData.PurchasedItems);
        Assert.False(Data.ShopData.ClickShopItem);
        Assert.False(store.loadingObj.activeSelf);
        Assert.True(store.canClose && store.CloseButton.interactable);
        Assert.True(Item("coins_pack_1").GetComponent<Button>().interactable);
        Assert.Empty(Engine.LoggedExceptions);
    }

    [Fact]
    public void APaidCoinPackIsValidatedByTheServerCreditedRecordedAndShownAndRaisesTheSpend()
    {
        using var world = new GameWorld();
        StartInLevel(world);
        OpenStore(world);
        int coins = Data.CurrencyData.CurrentBalance;
        StandInStore.Paid = true;
        world.Server.AcceptReceipts = true;
        Tap(Item("coins_pack_2"));
        // The ?. keeps the condition false, not throwing, until the success dialog exists. Its
        // CoinText must show the 500 coins credited.
        Assert.True(world.RunUntil(() => Object.FindObjectOfType<ShopSuccessDialog>()?.CoinText.text == "500"));

        Assert.Equal(coins + 500, Data.CurrencyData.CurrentBalance);
        Assert.Equal(1, Data.ShopData.PurchasedItems["coins_pack_2"]);
        Assert.True(Data.PlayerData.IsBuy);
        // Spend is compared to three decimal places, so the 2.99 pack price must be added exactly
        // once.
        Assert.Equal(2.99f, Data.BusinessBehaviorData.PayMoneyCount, 3);
        Assert.Equal("coins_pack_2", Data.BusinessBehaviorData.theLastPayProductID);
        // The server writes one line per accepted order, so a single line means one validation was
        // recorded.
        Assert.Single(File.ReadAllLines(Path.Combine(world.Folder, "serverstate", "orders.txt")));
        Assert.Empty(Engine.LoggedExceptions);
    }

    [Fact]
    public void APaidPurchaseTheServerRefusesCreditsNothingAndIsNotDeliveredAgainAtTheNextStart()
    {
        using var world = new GameWorld();
        StartInLevel(world);
        OpenStore(world);
        int coins = Data.CurrencyData.CurrentBalance;
        StandInStore.Paid = true;   // the server's receipt check stays refusing
        Tap(Item("coins_pack_2"));
        Assert.True(world.RunUntil(() => Message == Language.Get("Purchase_Failed_Des7")));
        Assert.Equal(coins, Data.CurrencyData.CurrentBalance);

        // After the restart the purchase is still paid, so the store can offer it again at
        // start-up.
        world.Restart();
        StandInStore.Paid = true;
        Assert.True(world.RunUntil(() => AppFacade.Instance.GetPurchaserManager()?.IsInitialized() == true));
        world.Frames(2);
        Assert.True(world.RunUntil(() => Engine.PendingRequests == 0));
        // Once no request is pending, only one /validateReceipt request is recorded, and the
        // balance is unchanged, so the refused purchase was not sent for validation again.
        Assert.Single(world.Server.Requests, r => r.Contains("/validateReceipt"));
        Assert.Equal(coins, Data.CurrencyData.CurrentBalance);
    }

    [Fact]
    public void BuyingRemoveAdsTurnsTheAdsOff()
    {
        using var world = new GameWorld();
        StartInLevel(world);
        OpenStore(world);
        StandInStore.Paid = true;
        world.Server.AcceptReceipts = true;
        Tap(Item("remove_ads"));
        Assert.True(world.RunUntil(() => Object.FindObjectOfType<ShopSuccessDialog>() != null));
        Assert.True(Data.PlayerData.IsRemoveAd);
        // The purchase sets IsRemoveAd and also switches ADManager's ads off at once.
        Assert.False(com.valdazo.adlib.ADManager.AdEnabled);
        Assert.Empty(Engine.LoggedExceptions);
    }

    [Fact]
    public void ARemoveAdsPurchaseTheServerCouldNotCheckIsRefusedLocallyAndRestoredAtTheNextStart()
    {
        using var world = new GameWorld();
        StartInLevel(world);
        OpenStore(world);
        // With the server stopped the receipt cannot be checked, so the purchase fails with the
        // same message as a refused receipt and IsRemoveAd stays false.
        world.StopServer();
        StandInStore.Paid = true;
        int coins = Data.CurrencyData.CurrentBalance;
        Tap(Item("remove_ads"));
        Assert.True(world.RunUntil(() => Message == Language.Get("Purchase_Failed_Des7")));
        Assert.False(Data.PlayerData.IsRemoveAd);
        Assert.False(Data.ShopData.ClickShopItem);

        // Settings' restore: Google Play restores at the store's start instead.
        UiManager.Instance.ShowDialog(DialogType.SettingDialog);
        world.Frames(2);
        Object.FindObjectOfType<SettingDialog>().RestoreButton.onClick.Invoke();
        // Restoring from settings answers with this failure message instead of restoring anything.
        Assert.Equal(Language.Get("Purchase_Failed_Des4"), Message);

        // The server comes back before the restart, so the store's start-up restore can validate
        // the purchase, and RunUntil waits for IsRemoveAd.
        world.StartServer();
        world.Restart();
        StandInStore.Paid = true;
        world.Server.AcceptReceipts = true;
        Assert.True(world.RunUntil(() => AppFacade.Instance.GetDataManager()?.PlayerData.IsRemoveAd == true));
        Assert.Equal(Language.Get("RESTORE_SUCCESSFUL"), Message);
        Assert.False(com.valdazo.adlib.ADManager.AdEnabled);
        // A restored remove-ads purchase pays no coins and is recorded once.
        Assert.Equal(coins, Data.CurrencyData.CurrentBalance);
        Assert.Equal(1, Data.ShopData.PurchasedItems["remove_ads"]);
        Assert.Empty(Engine.LoggedExceptions);
    }
}
