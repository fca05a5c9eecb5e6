/*
 * Drives the word-swap board of "Main" through a GameWorld and checks what the game keeps
 * afterwards: finished rows, the saved letter layout, bonus-word progress, the win dialog, chapter
 * ends, the level-reward gift and restored progress after a restart. Each test builds its own
 * GameWorld in a using block and seeds UPlayerPrefs before the world starts. It then reaches the
 * board through OpenLevel, whose WaitForBoard must finish before any cell is touched because it
 * lays the blocks out on a grid. Input goes straight to the Cell pointer handlers through Tap,
 * TapTap and Drag, and Solve combines these to finish whatever level is open.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using Xunit;

public class LevelPlayTests
{
    /// <summary>
    /// Each accessor is an expression body, so it reads PlayMaster.instance and the data manager
    /// again on every use; after NextButtonClick or a restart it reaches the new screen without
    /// being refreshed.
    /// </summary>
    internal static ClassicGame Game => PlayMaster.instance.classicGame;
    static DataManager Data => AppFacade.Instance.GetDataManager();
    static LevelData Levels => Data.LevelData;
    /// <summary>
    /// The row index counts word contents in the order GetAllWordContents returns them. CellAt
    /// reads the cell through the block at that slot, so after a swap it names whichever cell now
    /// sits there.
    /// </summary>
    static WordContent Row(int row) => Game.GetAllWordContents()[row];
    static Cell CellAt(int row, int col) => Row(row).blockList[col].cell;
    static string Letters(int row) => Row(row).GetFinishAnswer();

    /// <summary>The player's level and the guides already seen, as the game keeps them.</summary>
    internal static void SetPlayer(int absLevel, params string[] seen)
    {
        // All three level keys get the same absolute level so current and unlocked agree; each
        // name in seen is stored as a true flag.
        foreach (var key in new[] { "CurrentLevel", "UnlockLevel", "UnlockAbsLevel" }) UPlayerPrefs.SetInt(key, absLevel);
        foreach (var key in seen) UPlayerPrefs.SetBool(key, true);
    }

    internal static readonly string[] BonusGuidesSeen = { "noviceguidance_fillbonus", "noviceguidance_getbonusword" };

    /// <summary>First run: the player accepts the privacy notice and "Main" lays out the level.</summary>
    static void OpenLevel(GameWorld world)
    {
        world.Start();
        StartUpTests.AcceptPrivacyNotice(world);
        WaitForBoard(world);
    }

    /// <summary>Until the cells have appeared and the board takes input. Unity's layout groups
    /// would then have placed the blocks side by side; the stand-in has none, so they are placed here.</summary>
    internal static void WaitForBoard(GameWorld world)
    {
        // Ready means a PlayMaster exists, at least one cell is sorted into the board and
        // forbidenCtrlCover is no longer enabled. RunUntil's result is asserted, so a board that
        // never gets ready fails here rather than at a later tap.
        Assert.True(world.RunUntil(() => PlayMaster.instance != null && Game.allCellSorted.Count > 0 && !Game.forbidenCtrlCover.IsEnable()));
        var rows = Game.GetAllWordContents();
        // Each block and its cell share one position on a 120-unit grid, columns to the right and
        // rows downward; row 1, column 2 lands at (240, -120, 0). Drag aims at a block's position,
        // so every slot needs a distinct one.
        for (int row = 0; row < rows.Count; row++)
            for (int col = 0; col < rows[row].blockList.Count; col++)
                rows[row].blockList[col].transform.position = rows[row].blockList[col].cell.transform.position = new Vector3(col * 120, -row * 120, 0);
    }

    /// <summary>
    /// Current and press position are both the cell's own, as for a touch that has not moved.
    /// </summary>
    static PointerEventData Pointer(Cell cell) => new PointerEventData { position = cell.transform.position, pressPosition = cell.transform.position };

    static void Tap(Cell cell)
    {
        var e = Pointer(cell);
        // Down before click, the order a real tap delivers them.
        cell.OnPointerDown(e);
        cell.OnPointerClick(e);
    }

    static void TapTap(Cell first, Cell second)
    {
        // Two taps on two cells swap their letters, as the bonus test shows: "pto" becomes "tpo"
        // and then "top".
        Tap(first);
        Tap(second);
    }

    static void Drag(Cell cell, Cell onto)
    {
        // The event starts on the cell and is moved to the target block's position before OnDrag
        // and OnEndDrag, so the drop is resolved at that block.
        var e = Pointer(cell);
        cell.OnPointerDown(e);
        cell.OnBeginDrag(e);
        e.position = onto.belongBlock.transform.position;
        cell.OnDrag(e);
        cell.OnEndDrag(e);
    }

    /// <summary>Swaps letters by tap-tap, row by row, until every row spells one of its answers.</summary>
    internal static void Solve(GameWorld world)
    {
        foreach (var area in Game.gameAreaList)
            foreach (var row in area.wordContentList)
            {
                // Finished rows are skipped. For any other row, the target is the first unfinished
                // answer of its area with the row's length that agrees with every fixed
                // (non-controllable) letter at its own position.
                if (row.isFinish) continue;
                var word = area.GetListOfUnFinishAnswers().First(w => w.Length == row.Length()
                    && Enumerable.Range(0, w.Length).All(i => row.blockList[i].cell.CanCtrl() || row.blockList[i].cell.letter == w[i]));
                // Positions go left to right and stop once the row reports finished. A slot is
                // skipped when its cell is fixed or already holds the target letter.
                for (int i = 0; i < word.Length && !row.isFinish; i++)
                {
                    var cell = row.blockList[i].cell;
                    if (!cell.CanCtrl() || cell.letter == word[i]) continue;
                    // The partner is the first controllable cell in the area carrying the needed
                    // letter, taken from another row or from a later slot of this row. Letters
                    // already placed at earlier slots are therefore never pulled back out.
                    TapTap(cell, area.blockList.Select(b => b.cell).First(c => c.CanCtrl() && c.letter == word[i]
                        && (c.belongBlock.wordContent != row || row.blockList.IndexOf(c.belongBlock) > i)));
                    // One frame passes after each swap before isFinish is read again.
                    world.Frames(1);
                }
            }
    }

    /// <summary>Level 1 ("toa" / "pte", answers tea and pot) opens with a guide that has the
    /// player drag the o onto the e.</summary>
    static void FinishFirstRowOfLevel1(GameWorld world)
    {
        OpenLevel(world);
        Assert.Equal(new[] { "toa", "pte" }, new[] { Letters(0), Letters(1) });
        // Dragging the o at row 0, column 1 onto the e at row 1, column 2 swaps them: "toa"
        // becomes "tea" and "pte" becomes "pto".
        Drag(CellAt(0, 1), CellAt(1, 2));
        world.Frames(15);
    }

    internal static LevelWinContent WinPanel => Game.winDialog.winContent;

    /// <summary>
    /// Waits until the win dialog is open and its next button shown, failing the test if that never
    /// happens.
    /// </summary>
    internal static void WaitForNextButton(GameWorld world) => Assert.True(world.RunUntil(() => Game.winDialog.gameObject.activeSelf && WinPanel.nextBtn.activeSelf));

    [Fact]
    public void SwappingLettersIntoAnAnswerFinishesThatRowAndSavesProgress()
    {
        using var world = new GameWorld(server: false);
        FinishFirstRowOfLevel1(world);
        Assert.Equal("tea", Letters(0));
        Assert.True(Row(0).isFinish);
        Assert.False(CellAt(0, 1).CanCtrl());
        Assert.False(Row(1).isFinish);
        // One swap counted for the single drag.
        Assert.Equal(1, Game.swichTimes);
        // The save lists every letter of the level in row order, "tea" then "pto". Only the first
        // row's three letters are marked finished.
        var saved = Newtonsoft.Json.JsonConvert.DeserializeObject<LevelSaveData>(Levels.LevelSaveData);
        Assert.Equal("teapto", string.Concat(saved.letterStatusList.Select(l => l.letter)));
        Assert.Equal(new[] { true, true, true, false, false, false }, saved.letterStatusList.Select(l => l.finish));
        Assert.Empty(Engine.LoggedExceptions);
    }

    [Fact]
    public void ABonusWordFillsTheMeterAndTheLightBuysAFreeHint()
    {
        using var world = new GameWorld(server: false);
        // One point short of the first light (5 points for the shipped config).
        UPlayerPrefs.SetInt("BonusTimes", 1);
        UPlayerPrefs.SetInt("BonusMaxProgress", 5);
        UPlayerPrefs.SetInt("BonuscurrentProgress", 4);
        FinishFirstRowOfLevel1(world);
        // Two swaps in row 1, "pto" to "tpo" to "top": a bonus word, not the row's answer pot.
        TapTap(CellAt(1, 0), CellAt(1, 1));
        TapTap(CellAt(1, 1), CellAt(1, 2));
        Assert.Equal("top", Letters(1));
        var bonus = Data.bonusData;
        // The bonus point takes the meter from 4 to 5 of 5. One light is earned, progress restarts
        // at 0 and the next maximum is 8.
        Assert.True(world.RunUntil(() => bonus.BonusLightNum == 1));
        Assert.Equal(0, bonus.Bonusprogress_currentNum);
        Assert.Equal(8, bonus.Progress_MaxNum);
        Assert.False(Row(1).isFinish);
        Assert.Equal(new List<string> { "top" }, Levels.bonusWordFinded);

        // Spending the light reveals a letter in row 1, so its unfilled count drops below 3, and
        // the light count goes back to 0.
        Game.BonuswordComponent.ClickBonus_Light();
        Assert.Equal(0, bonus.BonusLightNum);
        Assert.True(world.RunUntil(() => Row(1).UnFilledCount() < 3));

        // With no light left, the dark button opens the bonus dialog.
        Game.BonuswordComponent.ClickBonus_Dark();
        Assert.True(world.RunUntil(() => Object.FindObjectOfType<BonusDialog>() != null));
        Assert.Empty(Engine.LoggedExceptions);
    }

    [Fact]
    public void TheLastRowWinsTheLevelAndNextPlaysLevel2()
    {
        using var world = new GameWorld(server: false);
        FinishFirstRowOfLevel1(world);
        // One swap, "pto" to "pot", finishes the last row.
        TapTap(CellAt(1, 1), CellAt(1, 2));
        Assert.Equal("pot", Letters(1));
        // Two words in a row: the first praise shows.
        Assert.True(Game.comboManager.ComboGameObjectList[0].activeSelf);
        Assert.True(Game.isWin);
        WaitForNextButton(world);
        Assert.True(Game.winDialog.gameObject.activeSelf);
        // Two swaps in all: the drag and this tap pair.
        Assert.Equal(2, Game.swichTimes);

        // The old PlayMaster is kept so the wait can tell the reloaded screen from the old one.
        var screen = PlayMaster.instance;
        WinPanel.NextButtonClick();
        Assert.True(world.RunUntil(() => PlayMaster.instance != null && PlayMaster.instance != screen));
        WaitForBoard(world);
        // Level 2 reads as 1 in chapter, level and unlocked absolute level alike, and level 1's
        // saved layout is cleared.
        Assert.Equal((1, 1, 1), (Levels.currentChapter, Levels.currentLevel, Levels.unlockAbsLevel));
        Assert.Equal(new[] { "cntamreda" }, Game.gameAreaList.Select(a => string.Concat(a.wordContentList.Select(r => r.GetFinishAnswer()))));
        Assert.Equal("", Levels.LevelSaveData);
        Assert.Empty(Engine.LoggedExceptions);
    }

    [Fact]
    public void NextAfterTheChaptersLastLevelGoesToTheNextChapterOrComingSoon()
    {
        using var world = new GameWorld(server: false);
        // Absolute level 8, with the bonus guides, "noviceguidance_lighting" and "pb_active"
        // marked seen.
        SetPlayer(8, BonusGuidesSeen.Append("noviceguidance_lighting").Append("pb_active").ToArray());
        OpenLevel(world);
        Assert.Equal(8, Levels.currentAbsLevel);
        Solve(world);
        WaitForNextButton(world);
        WinPanel.NextButtonClick();
        // Chapter 2 is not shipped: the coming-soon dialog opens over the finished level.
        Assert.True(world.RunUntil(() => Object.FindObjectOfType<CommingSoonDialog>() != null));
        // After the next press the chapter reads 2, the unlocked level 9, and FinishAllLevels
        // reports true.
        Assert.Equal((2, 9), (Levels.currentChapter, Levels.unlockAbsLevel));
        Assert.True(Levels.FinishAllLevels());

        // After a restart, the play button on Home opens the same coming-soon dialog, and the
        // scene stays Home instead of loading Main.
        world.Restart();
        Assert.True(world.RunUntil(() => Object.FindObjectOfType<GamePlayButton>() != null));
        Object.FindObjectOfType<GamePlayButton>().OnPointerClick(null);
        Assert.True(world.RunUntil(() => Object.FindObjectOfType<CommingSoonDialog>() != null));
        Assert.Equal("Home", SceneManager.GetActiveScene().name);
        Assert.Empty(Engine.LoggedExceptions);
    }

    [Fact]
    public void AHalfPlayedLevelIsRestoredAfterARestart()
    {
        using var world = new GameWorld(server: false);
        FinishFirstRowOfLevel1(world);
        // The restart keeps only the saved layout. Row 0 comes back finished as "tea" with fixed
        // cells, and row 1 as "pto" with movable cells.
        world.Restart();
        Assert.True(world.RunUntil(() => Object.FindObjectOfType<GamePlayButton>() != null));
        Object.FindObjectOfType<GamePlayButton>().OnPointerClick(null);
        WaitForBoard(world);
        Assert.Equal(new[] { "tea", "pto" }, new[] { Letters(0), Letters(1) });
        Assert.True(Row(0).isFinish);
        Assert.False(CellAt(0, 0).CanCtrl());
        Assert.True(CellAt(1, 0).CanCtrl());
        Assert.Empty(Engine.LoggedExceptions);
    }

    [Fact]
    public void TheLevelRewardTargetIsReachedAndItsGiftCreditsCoinsAndHints()
    {
        // This test keeps the server, since closing the gift reports the level to /completeLevel.
        using var world = new GameWorld();
        // Levels 1 and 2 passed since the first start; the shipped table's first gift is for level 3.
        SetPlayer(2, BonusGuidesSeen.Append("Noviceguidance_FiexedLetter").ToArray());
        // Reward state seeded as last given at level 0, with a valid pending target at level 2
        // worth 25 coins and one hint.
        UPlayerPrefs.SetInt("LastLevelRewardLevel", 0);
        Utils.SetUPlayerPrefsObject("LevelRewardData", new LevelRewardData { level = 2, coins = 25, hint1Count = 1 });
        UPlayerPrefs.SetBool("LevelRewardDataValid", true);
        OpenLevel(world);
        Assert.Equal(2, Data.PlayerData.LevelRewardData.level);
        int coins = Data.CurrencyData.CurrentBalance, hints = Data.SkillData.NormalHintRemainCount;

        Solve(world);
        var gift = Game.winDialog.giftContent;
        Assert.True(world.RunUntil(() => Game.winDialog.gameObject.activeSelf && gift.gameObject.activeSelf));
        // On the win, the target moves on to level 5 and the last reward level becomes 2.
        Assert.Equal(5, Data.PlayerData.LevelRewardData.level);
        Assert.Equal(2, Data.PlayerData.LastLevelRewardLevel);
        gift.ClaimClick();
        // Claiming adds exactly the stored 25 coins and 1 normal hint.
        Assert.True(world.RunUntil(() => Data.CurrencyData.CurrentBalance == coins + 25));
        Assert.Equal(hints + 1, Data.SkillData.NormalHintRemainCount);
        // Closing the gift goes on to the next level and reports the passed level to the server.
        Assert.True(world.RunUntil(() => Levels.currentLevel == 3 && world.Server.Requests.Any(r => r.Contains("/completeLevel"))));
        Assert.Empty(Engine.LoggedExceptions);
    }

    [Fact]
    public void BoardRules()
    {
        using var world = new GameWorld(server: false);
        // A save that doesn't fit the level is dropped; the bonus words found on it stay found.
        UPlayerPrefs.SetString("LevelSaveData", "{\"letterStatusList\":[{\"letter\":\"t\",\"finish\":true}]}");
        UPlayerPrefs.SetString("BonusWordSaveData", "[\"top\"]");
        OpenLevel(world);
        Assert.Equal("", UPlayerPrefs.GetString("LevelSaveData", ""));
        Assert.Equal(new List<string> { "top" }, Levels.bonusWordFinded);

        // Revealed letters are matched at their own positions: a t at both ends fits neither tea nor pot.
        var row = Row(0);
        row.blockList[0].cell.letter = 't';
        row.blockList[2].cell.letter = 't';
        // SetFinish fixes both t's, so they count as revealed letters at slots 0 and 2.
        row.blockList[0].cell.SetFinish();
        row.blockList[2].cell.SetFinish();
        Assert.Empty(row.CheckPrepAnswers());
        row.CheckFixedAnswer();
        Assert.Equal("", row.GetFixedAnswer());

        // A bonus word of a length the config doesn't score counts 1, also with no config at all.
        var bonus = Data.bonusData;
        int progress = bonus.Bonusprogress_currentNum;
        // Length 9 and then length 3 with bonusonlineData cleared each add 1, so progress rises by
        // 2.
        Game.BonuswordComponent.AddBonusWord(9);
        bonus.bonusonlineData = null;
        Game.BonuswordComponent.AddBonusWord(3);
        Assert.Equal(progress + 2, bonus.Bonusprogress_currentNum);

        // Asking the reward table twice gives the same target.
        var table = Data.PasslevelRewardData;
        Assert.Equal(table.GetRewardData(1).level, table.GetRewardData(1).level);
        Assert.Empty(Engine.LoggedExceptions);
    }
}
