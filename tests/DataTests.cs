using Xunit;

public class DataTests
{
    [Fact]
    public void SkillDataTakesTheConfiguredPricesAndRaisesAddedStock()
    {
        using var world = new GameWorld(server: false);
        var skills = new SkillData();
        skills.Initilize();
        skills.SetHintPrice(new ConfigHint(new JsConfigHint { CoinsNormalHint1 = "40", CoinsFingerHint2 = "60", CoinsWordHint3 = "90", CoinsSuperHint4 = "150" }));
        Assert.Equal(new ushort[] { 40, 60, 90, 150 }, new[] { skills.NormalHintCost, skills.FingerHintCost, skills.WordHintCost, skills.SuperHintCost });

        int raised = 0;
        EventUtil.EventDispatcher.AddEventListener(GlobalEvents.AddWordHintCount, () => raised++);
        int before = skills.WordHintRemainCount;
        skills.AddWordHintCount(2);
        Assert.Equal(before + 2, skills.WordHintRemainCount);
        Assert.Equal(1, raised);

        skills.AddNormalHintHalfTime(1, 0);
        Assert.Equal(20, skills.NormalHintCost);
    }

    [Fact]
    public void PurchasedItemsAreCountedAndKeptAcrossARestart()
    {
        using var world = new GameWorld(server: false);
        var shop = new PurchaseData();
        shop.Initilize();
        shop.AddPurchasedItem("coins_pack_1");
        shop.AddPurchasedItem("coins_pack_1");
        world.Restart();
        var again = new PurchaseData();
        again.Initilize();
        Assert.Equal(2, again.PurchasedItems["coins_pack_1"]);
        Assert.True(again.IsPurchaserSucceed("coins_pack_1"));
        Assert.False(again.IsPurchaserSucceed("remove_ads"));
    }

    [Fact]
    public void PropStatisticsTellRewardAndConsumeOfTheCurrentLevel()
    {
        using var world = new GameWorld(server: false);
        world.Start();
        world.Frames(2);
        var stats = AppFacade.Instance.GetDataManager().PropStatisticsData;
        stats.ResetInGameData();
        stats.AddReward(0, 0, 0, 0, 25, false);
        Assert.False(stats.IsRewardInGame());
        stats.AddConsume(1, 0, 0, 0, 0, true, 3);
        Assert.True(stats.IsConsumeInGame());
        stats.AddReward(0, 1, 0, 0, 0, true);
        Assert.True(stats.IsRewardInGame());
        stats.ResetInGameData();
        Assert.False(stats.IsRewardInGame() || stats.IsConsumeInGame());
        Assert.True(stats.Reward.coin >= 25);
        Assert.True(stats.Consume.hint1 >= 1);
    }

    [Fact]
    public void AProtocolFieldEncryptedByTheServerDecryptsInTheGame()
    {
        var url = "http://live.puzzlehost.example/api/wordMania/encrypted/campaign";
        Assert.Equal(url, DESEncrypt.DesDecryptECB(GameServer.Encrypt(url)));
    }
}
