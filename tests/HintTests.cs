// The four hint buttons of the level screen, pressed as the player presses them.
using Com.Beta.SDK;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Presses the hint buttons through their Button and waits until forbidenCtrlCover is off before
/// checking tiles, coins and stock. The helpers up to StartOnLevel are internal and also used by
/// GuideTests.
/// </summary>
public class HintTests
{
    internal static DataManager Data => AppFacade.Instance.GetDataManager();
    /// <summary>
    /// Game and Skills go through PlayMaster.instance on each use, so they follow the level scene
    /// of the current run.
    /// </summary>
    internal static ClassicGame Game => PlayMaster.instance.classicGame;
    internal static SkillManager Skills => Game.skillManager;
    /// <summary>
    /// A tile counts as solved once its cell can no longer be moved; a board of 12 tiles with 3
    /// locked gives 3.
    /// </summary>
    internal static int Solved() => Game.GetAllBlocks().Count(b => !b.cell.CanCtrl());
    internal static void Press(HintBase hint) => hint.GetComponent<Button>().OnPointerClick(null);
    /// <summary>
    /// Arguments are row then column; the out value is not needed here.
    /// </summary>
    internal static Block At(int row, int col) => Game.GetBlockByCoord(row, col, out _);
    static int Shops() => Object.FindObjectsOfType<StoreDialog>().Length;
    /// <summary>
    /// Super hint uses are the gameplay_btn_hint events whose hinttype parameter is "4".
    /// </summary>
    static int SuperHintUses() => GameAnalytics.Events.Count(e => e.Name == "gameplay_btn_hint" && e.Parameters["hinttype"] == "4");

    /// <summary>A first start on this level (1-based, the progress stored as LevelData stores it,
    /// with these prefs flags set), run until the board is laid out (the tiles have not appeared yet).</summary>
    internal static void OpenLevel(GameWorld world, int level, params string[] flags)
    {
        // Progress is stored 0-based: for level 9 all three keys get 8.
        UPlayerPrefs.SetInt("CurrentLevel", level - 1);
        UPlayerPrefs.SetInt("UnlockLevel", level - 1);
        UPlayerPrefs.SetInt("UnlockAbsLevel", level - 1);
        // Each named flag is stored as true before the start, since the game reads prefs as it
        // starts.
        foreach (var flag in flags) UPlayerPrefs.SetBool(flag, true);
        world.Start();
        StartUpTests.AcceptPrivacyNotice(world);
        // gameAreaList being filled marks the board as laid out.
        Assert.True(world.RunUntil(() => PlayMaster.instance != null && Game.gameAreaList.Count > 0));
    }

    /// <summary>Then runs until the tiles have appeared and the level's guide is chosen; 1000 coins.</summary>
    internal static void StartOnLevel(GameWorld world, int level, params string[] flags)
    {
        OpenLevel(world, level, flags);
        // 90 frames are 3 seconds of game time; the balance is set afterwards so that tests
        // compare against exactly 1000.
        world.Frames(90);
        Data.CurrencyData.SetBalance(1000);
    }

    [Fact]
    public void TheNormalHintFillsOneLetterForItsPriceInCoins()
    {
        using var world = new GameWorld(server: false);
        StartOnLevel(world, 9, "noviceguidance_lighting");
        // Solved count and price are read before the press; the result must be one more solved
        // tile and 1000 minus that price.
        int solved = Solved(), price = Data.SkillData.NormalHintCost;
        Press(Skills.normalHint);
        Assert.True(world.RunUntil(() => !Game.forbidenCtrlCover.IsEnable()));
        Assert.Equal(solved + 1, Solved());
        Assert.Equal(1000 - price, Data.CurrencyData.CurrentBalance);
    }

    [Fact]
    public void TheFingerHintPutsTheRightLetterOnTheTappedTileFromStockAndABlankTapCancelsIt()
    {
        using var world = new GameWorld(server: false);
        StartOnLevel(world, 9, "noviceguidance_lighting");
        var finger = Skills.fingerHint;
        // With one finger hint in stock the button shows its count; once that hint is used, stock
        // is 0, coins are untouched and the price shows instead.
        Data.SkillData.AddFingerHintCount(1);
        Assert.Equal("1", finger.remainCount.text);
        Assert.True(finger.countObj.activeSelf);

        Press(finger);
        Assert.True(finger.isActive);
        // A tap on the blank area cancels an active finger hint without using it.
        Object.FindObjectOfType<BlankAreaScript>().BlankAreaClick();
        Assert.False(finger.isActive);

        Press(finger);
        var tile = At(0, 1); // "bread", its 'r'
        // A pointer-down on a tile while the finger hint is active puts the right letter there and
        // locks it.
        tile.cell.OnPointerDown(new PointerEventData());
        Assert.True(world.RunUntil(() => !Game.forbidenCtrlCover.IsEnable() && !tile.cell.CanCtrl()));
        Assert.Equal('r', tile.cell.letter);
        Assert.Equal(0, Data.SkillData.FingerHintRemainCount);
        Assert.Equal(1000, Data.CurrencyData.CurrentBalance);
        Assert.True(finger.priceObj.activeSelf);
        Assert.Equal(Data.SkillData.FingerHintCost.ToString(), finger.price.text);
    }

    [Fact]
    public void OnTheRevealWordLevelTheWordHintRevealsARowFreeOnceThenForItsPriceAndASecondClickCancels()
    {
        using var world = new GameWorld(server: false);
        StartOnLevel(world, 8);
        var word = Skills.wordHint;
        Assert.True(world.RunUntil(() => word.GetComponent<Button>().interactable));

        Press(word);
        var row = At(0, 0).wordContent;
        // After the press the row is chosen through its wordContent; the first reveal is free, and
        // a second press while active cancels instead.
        row.HintAWord();
        Assert.True(world.RunUntil(() => row.isFinish && !Game.forbidenCtrlCover.IsEnable()));
        Assert.Equal(1000, Data.CurrencyData.CurrentBalance);

        Press(word);
        Assert.True(word.isActive);
        Press(word);
        Assert.False(word.isActive);

        Press(word);
        row = At(3, 0).wordContent;
        row.HintAWord();
        Assert.True(world.RunUntil(() => row.isFinish && !Game.forbidenCtrlCover.IsEnable()));
        // The third use reveals row 3 and takes WordHintCost from the 1000 coins.
        Assert.Equal(1000 - Data.SkillData.WordHintCost, Data.CurrencyData.CurrentBalance);
    }

    [Fact]
    public void TheSuperHintRevealsFiveLettersFromStock()
    {
        using var world = new GameWorld(server: false);
        StartOnLevel(world, 9, "noviceguidance_lighting");
        int solved = Solved();
        Data.SkillData.AddSuperHintCount(1);
        Assert.Equal("1", Skills.superHint.remainCount.text);
        Press(Skills.superHint);
        Assert.True(world.RunUntil(() => !Game.forbidenCtrlCover.IsEnable() && Solved() >= solved + 5));
        Assert.Equal(0, Data.SkillData.SuperHintRemainCount);
        Assert.Equal(1000, Data.CurrencyData.CurrentBalance);
        Assert.Equal(1, SuperHintUses());
    }

    [Fact]
    public void WhenNoTileHoldsTheLetterTheAnswerNeedsEachHintStopsAndLeavesTheControlsFree()
    {
        using var world = new GameWorld(server: false);
        // Level 4 (rose, leaf, tree) as play can leave it: a hint put rose's e at the end of the first
        // row, the player made rose and tree below, two hints put leaf's l and a. Leaf, the row's one
        // answer left, needs an e on the open tile, and every e is locked.
        var save = new LevelSaveData();
        // Four letters per row in tile order; only index 1, row 0 column 1 holding 'f', is left
        // open, and every other tile is locked.
        for (int i = 0; i < 12; i++) save.letterStatusList.Add(new LetterStatus { letter = "lfaerosetree"[i], finish = i != 1 });
        // Stored as JSON under LevelSaveData so that the level opens on this board.
        UPlayerPrefs.SetString("LevelSaveData", Newtonsoft.Json.JsonConvert.SerializeObject(save));
        // These flags are set so that no novice guide opens on level 4.
        StartOnLevel(world, 4, "noviceguidance_normalhint", "noviceguidance_pickspace", "noviceguidance_revealsword", "noviceguidance_lighting");
        var open = At(0, 1).cell;
        Assert.True(open.CanCtrl());

        // The finger hint gives nothing for that tile and takes nothing.
        Data.SkillData.AddFingerHintCount(1);
        Press(Skills.fingerHint);
        Assert.True(Skills.fingerHint.isActive);
        // The tap gives the tile nothing: stock stays at 1, and the blank-area tap then cancels
        // the hint.
        open.OnPointerDown(new PointerEventData());
        Assert.Equal(1, Data.SkillData.FingerHintRemainCount);
        Object.FindObjectOfType<BlankAreaScript>().BlankAreaClick();

        foreach (HintBase hint in new HintBase[] { Skills.normalHint, Skills.wordHint, Skills.superHint })
        {
            Press(hint);
            // The word hint needs a row to be chosen after its press; the other hints act on the
            // press alone.
            if (hint == Skills.wordHint) At(0, 0).wordContent.HintAWord();
            Assert.True(world.RunUntil(() => !Game.forbidenCtrlCover.IsEnable()));
        }
        // 200 more frames let any delayed work run; no exception is logged and the open tile still
        // holds 'f' and can still be moved.
        world.Frames(200);
        Assert.Empty(Engine.LoggedExceptions);
        Assert.Equal('f', open.letter);
        Assert.True(open.CanCtrl());
    }

    [Fact]
    public void WhenAnEarlierRowTakesTheOnlyAnswerLeftTheSuperHintLeavesTheOtherRowsAndBreaksNothing()
    {
        // Level 4 with the last e of osre, elae and tfre locked: each row's one free answer is leaf,
        // so the first hinted row takes it and the other two have none. The hinted tiles are picked
        // at random; most picks give the first row a letter from a picked tile of a row then left out.
        for (int attempt = 0; attempt < 5; attempt++)
        {
            using var world = new GameWorld(server: false);
            var save = new LevelSaveData();
            // i % 4 == 3 locks the last tile of each row, the e at indexes 3, 7 and 11.
            for (int i = 0; i < 12; i++) save.letterStatusList.Add(new LetterStatus { letter = "osreelaetfre"[i], finish = i % 4 == 3 });
            UPlayerPrefs.SetString("LevelSaveData", Newtonsoft.Json.JsonConvert.SerializeObject(save));
            StartOnLevel(world, 4, "noviceguidance_normalhint", "noviceguidance_pickspace", "noviceguidance_revealsword", "noviceguidance_lighting", "noviceguidance_fillbonus");
            Press(Skills.superHint);
            Assert.True(world.RunUntil(() => !Game.forbidenCtrlCover.IsEnable()));
            world.Frames(200);
            Assert.Empty(Engine.LoggedExceptions);
            // More than the 3 locked tiles must be solved, so the super hint did reveal letters.
            Assert.True(Solved() > 3);
            // In row 0, each solved tile among columns 0 to 2 holds leaf's letter at that column.
            Assert.All(Enumerable.Range(0, 3).Where(col => !At(0, col).cell.CanCtrl()), col => Assert.Equal("leaf"[col], At(0, col).cell.letter));
            // The sorted letters of the board equal the save's sorted letters: hints move letters
            // between tiles but neither add nor lose any.
            Assert.Equal("osreelaetfre".OrderBy(c => c), Game.GetAllBlocks().Select(b => b.cell.letter).OrderBy(c => c));
        }
    }

    [Fact]
    public void WithNeitherStockNorCoinsEachHintAsksForTheShopAndSpendsNothing()
    {
        using var world = new GameWorld(server: false);
        StartOnLevel(world, 9, "noviceguidance_lighting");
        // One coin under the normal hint price, the cheapest check here, with no stock for any
        // hint.
        Data.CurrencyData.SetBalance(Data.SkillData.NormalHintCost - 1);
        int solved = Solved();
        foreach (HintBase hint in new HintBase[] { Skills.normalHint, Skills.fingerHint, Skills.wordHint, Skills.superHint })
        {
            int shops = Shops();
            Press(hint);
            // Each press opens exactly one more store dialog.
            Assert.Equal(shops + 1, Shops());
            world.Frames(2);
        }
        world.Frames(60);
        // Afterwards no hint is left active, no tile is solved, the balance is unchanged and no
        // super hint use was sent.
        Assert.False(Skills.fingerHint.isActive || Skills.wordHint.isActive);
        Assert.Equal(solved, Solved());
        Assert.Equal(Data.SkillData.NormalHintCost - 1, Data.CurrencyData.CurrentBalance);
        Assert.Equal(0, SuperHintUses());
    }

    [Fact]
    public void BelowTheirUnlockLevelTheHintsAreLockedAndDoNothing()
    {
        using var world = new GameWorld(server: false);
        StartOnLevel(world, 2);
        // Level 2 is under both unlock levels, 4 and 9, which the lock labels show.
        Assert.Equal("4 Level\nUnlock", Skills.normalHint.unlockLevel.text);
        Assert.Equal("9 Level\nUnlock", Skills.superHint.unlockLevel.text);
        foreach (HintBase hint in new HintBase[] { Skills.normalHint, Skills.fingerHint, Skills.wordHint, Skills.superHint })
        {
            // The last animation trigger of every hint is lock, and pressing a locked hint opens
            // no store and spends nothing.
            Assert.Equal("lock", hint.ani.Triggers.Last());
            Press(hint);
        }
        world.Frames(60);
        Assert.Equal(0, Shops());
        Assert.False(Skills.fingerHint.isActive || Skills.wordHint.isActive);
        Assert.Equal(0, Solved());
        Assert.Equal(1000, Data.CurrencyData.CurrentBalance);
    }

    [Fact]
    public void BoughtHalfPriceHoursHalveTheNormalHintUntilTheirTimeIsUp()
    {
        using var world = new GameWorld(server: false);
        // Stored before the start; PromoteManager turns these hours into a half-price end time.
        UPlayerPrefs.SetInt(PrefKeys.PurchasedOneHoursHalfHint, 25);
        StartOnLevel(world, 9, "noviceguidance_lighting");
        int price = Data.BusinessBehaviorData.BusinessData.ConfigHintPrice.CoinsNormalHint1;   // PromoteManager grants the hours at start
        // Integer division: an odd price rounds down, so 45 would give 22.
        Assert.Equal(price / 2, Data.SkillData.NormalHintCost);
        var end = Utils.GetUPlayerPrefsDate(PrefKeys.Normal_Hint_Half_Time, DateTime.MinValue);
        // The end time lies 25 hours ahead, with 0.1 hour of slack either way for the start-up
        // time.
        Assert.InRange(end - DateTime.Now, TimeSpan.FromHours(24.9), TimeSpan.FromHours(25.1));

        Press(Skills.normalHint);
        Assert.Equal(1000 - price / 2, Data.CurrencyData.CurrentBalance);

        // Moves the end one second into the past, so the next run finds the half price over.
        Utils.SetUPlayerPrefsDate(PrefKeys.Normal_Hint_Half_Time, DateTime.Now.AddSeconds(-1));
        world.Restart();
        // Waits for the new run's data manager before reading the price, which is back to full.
        Assert.True(world.RunUntil(() => Data?.SkillData != null));
        Assert.Equal(price, Data.SkillData.NormalHintCost);
    }
}
