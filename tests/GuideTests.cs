// The tutorials of the first levels, shown on the levels that the hint-guide config names.
using Com.Beta.SDK;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using static HintTests;

/// <summary>
/// Shares OpenLevel, At, Game, Skills, Data and Press with HintTests through using static. Each
/// guide is checked through its object's active state, ShowingUserGuide, the mask image, which
/// items are lifted into priorUIGroup, and the analytics events sent.
/// </summary>
public class GuideTests
{
    /// <summary>
    /// Read through PlayMaster.instance on each use, so after Replay it is the new level's guide.
    /// </summary>
    static UserGuid Guide => PlayMaster.instance.userGuide;
    /// <summary>
    /// Counts analytics events of that name; the tests expect 0 after Replay, so the record starts
    /// empty with each run.
    /// </summary>
    static int Sent(string name) => GameAnalytics.Events.Count(e => e.Name == name);

    /// <summary>Where each tile, hint button, bulb and the bonus meter sits before a guide lifts it.</summary>
    static Dictionary<Transform, (Transform parent, int index)> Places()
    {
        // Gathers every tile, every HintBase under the parent of the skill bar, each game area's
        // hint bulb and the bonus meter. The tests call this before the 90 frames in which a guide
        // lifts them.
        var lifted = Game.GetAllBlocks().Select(b => b.transform)
            .Concat(Skills.transform.parent.GetComponentsInChildren<HintBase>().Select(h => h.transform))
            .Concat(Game.gameAreaList.Select(a => a.hintBulb))
            .Append(Game.BonuswordComponent.transform);
        // Keyed by transform, so each object is recorded once with its parent and sibling index.
        return lifted.ToDictionary(t => t, t => (t.parent, t.GetSiblingIndex()));
    }

    /// <summary>
    /// Once a guide ends, each lifted item must be back under the same parent object, compared by
    /// reference, and at the same sibling index.
    /// </summary>
    static void AssertInPlace(Dictionary<Transform, (Transform parent, int index)> places)
    {
        foreach (var place in places)
        {
            Assert.Same(place.Value.parent, place.Key.parent);
            Assert.Equal(place.Value.index, place.Key.GetSiblingIndex());
        }
    }

    /// <summary>A new start on the same data: Home, then the player's Play.</summary>
    static void Replay(GameWorld world)
    {
        // Restart keeps the prefs, so a guide already finished must not show again.
        world.Restart();
        Assert.True(world.RunUntil(() => Object.FindObjectOfType<GamePlayButton>() != null));
        // The Play button's click handler is called directly with null event data.
        Object.FindObjectOfType<GamePlayButton>().OnPointerClick(null);
        // Waits for the Main scene with a laid-out board, then 90 frames for the tiles to appear
        // and the guide to be chosen, as in StartOnLevel.
        Assert.True(world.RunUntil(() => SceneManager.GetActiveScene().name == "Main" && PlayMaster.instance != null && Game.gameAreaList.Count > 0));
        world.Frames(90);
    }

    [Fact]
    public void TheFirstLevelGuideShowsOnLevelOneUntilTheGuidedSwapSpellsAWord()
    {
        using var world = new GameWorld(server: false);
        OpenLevel(world, 1);
        var places = Places();
        world.Frames(90);
        Assert.True(Guide.SwitchTwoLettersGuidance.activeSelf);
        Assert.True(Guide.ShowingUserGuide && Guide.maskImage.enabled);
        // Level 1's guide lifts the tiles at row 0, column 1 and row 1, column 2 into
        // priorUIGroup.
        var guided = new[] { At(0, 1), At(1, 2) };
        Assert.All(guided, b => Assert.Same(PlayMaster.instance.priorUIGroup, b.transform.parent));

        // SwitchCell is called on the first tile's cell with both cells, the same call a drag
        // makes; the swap completes row 0.
        guided[0].cell.SwitchCell(guided[0].cell, guided[1].cell);
        world.Frames(60);
        Assert.True(At(0, 0).wordContent.isFinish);
        Assert.False(Guide.SwitchTwoLettersGuidance.activeSelf || Guide.ShowingUserGuide || Guide.maskImage.enabled);
        AssertInPlace(places);
        // The tutorial event is sent once on level 1, and Replay shows neither the guide nor a
        // second event.
        Assert.Equal(1, Sent("teach_loadlevel1"));

        Replay(world);
        Assert.False(Guide.SwitchTwoLettersGuidance.activeSelf || Guide.ShowingUserGuide);
        Assert.Equal(0, Sent("teach_loadlevel1"));
    }

    [Fact]
    public void TheSecondLevelGuideShowsItsSecondStepAfterTheFirstWordThenPutsItsTilesBackAndShowsNoGuide()
    {
        using var world = new GameWorld(server: false);
        OpenLevel(world, 2);
        var places = Places();
        world.Frames(90);
        // The first step's swap; 60 frames let the word finish and the second step appear.
        var first = new[] { At(0, 1), At(2, 2) };
        first[0].cell.SwitchCell(first[0].cell, first[1].cell);
        world.Frames(60);
        Assert.True(Guide.FirstLevelStepTwoGuide.activeSelf && Guide.ShowingUserGuide);

        // The second step's swap finishes row 1, after which the guide and mask are gone and every
        // item is back in place.
        var second = new[] { At(1, 1), At(1, 2) };
        second[0].cell.SwitchCell(second[0].cell, second[1].cell);
        world.Frames(60);
        Assert.True(At(1, 0).wordContent.isFinish);
        Assert.False(Guide.FirstLevelStepTwoGuide.activeSelf || Guide.ShowingUserGuide || Guide.maskImage.enabled);
        AssertInPlace(places);
    }

    [Fact]
    public void GotItClosesTheFixedLettersGuideWhichThenNeverShowsAgain()
    {
        using var world = new GameWorld(server: false);
        OpenLevel(world, 3);
        var places = Places();
        world.Frames(90);
        Assert.True(Guide.FixedLetterGuidance.activeSelf);
        // Three tiles are lifted into priorUIGroup with the fixed-letters guide.
        Assert.Equal(3, Game.GetAllBlocks().Count(b => b.transform.parent == PlayMaster.instance.priorUIGroup));

        // GetIt closes the guide as its button does; 20 frames let it hide.
        Guide.FixedLetterGuidance.GetComponent<FixedLettersGuidance>().GetIt();
        world.Frames(20);
        Assert.False(Guide.FixedLetterGuidance.activeSelf || Guide.ShowingUserGuide || Guide.maskImage.enabled);
        AssertInPlace(places);
        Assert.Equal(1, Sent("teach_right_word"));

        Replay(world);
        Assert.False(Guide.FixedLetterGuidance.activeSelf || Guide.ShowingUserGuide);
    }

    [Fact]
    public void TheNormalHintGuideUnlocksTheHintAndMakesItsNextUseFree()
    {
        using var world = new GameWorld(server: false);
        // Stored before the start so the player owns 3 normal hints; after the guided use there
        // are still 3 and the coins are untouched, so that use is free.
        UPlayerPrefs.SetInt(PrefKeys.NormalHintRemainCount, 3);
        OpenLevel(world, 4);
        var places = Places();
        world.Frames(90);
        // Set after the guide has started, so an unchanged 1000 later shows that no coins were
        // spent.
        Data.CurrencyData.SetBalance(1000);
        var normal = Skills.normalHint;
        Assert.True(Guide.UseHintGuidance.activeSelf);
        Assert.Same(PlayMaster.instance.priorUIGroup, normal.transform.parent);
        // The button becomes interactable only after its animation, whose triggers are expected in
        // the order lock, unlock, normal.
        Assert.True(world.RunUntil(() => normal.GetComponent<Button>().interactable));
        Assert.Equal(new[] { "lock", "unlock", "normal" }, normal.ani.Triggers);
        Assert.True(normal.freePriceObj.activeSelf);

        Press(normal);
        // Waits until controls are free again and the tile at row 0, column 0 is solved.
        Assert.True(world.RunUntil(() => !Game.forbidenCtrlCover.IsEnable() && !At(0, 0).cell.CanCtrl()));
        Assert.False(Guide.UseHintGuidance.activeSelf || Guide.ShowingUserGuide);
        AssertInPlace(places);
        Assert.Equal(3, Data.SkillData.NormalHintRemainCount);
        Assert.Equal(1000, Data.CurrencyData.CurrentBalance);
        Assert.Equal(1, Sent("teach_normalhint_use"));
    }

    [Fact]
    public void TheGroupHintGuidePutsItsTilesAndBulbBackWhenTheGuidedSwapEndsIt()
    {
        using var world = new GameWorld(server: false);
        OpenLevel(world, 6);
        var places = Places();
        world.Frames(90);
        Assert.True(Guide.GroupHintGuidance.activeSelf);
        var guided = new[] { At(0, 0), At(1, 0) };
        // The group hint guide also lifts the first game area's hint bulb.
        Assert.Same(PlayMaster.instance.priorUIGroup, Game.gameAreaList[0].hintBulb.parent);

        guided[0].cell.SwitchCell(guided[0].cell, guided[1].cell);
        world.Frames(90);
        Assert.False(Guide.GroupHintGuidance.activeSelf || Guide.ShowingUserGuide);
        Assert.Equal(1, Sent("teach_group_hint"));
        AssertInPlace(places);
    }

    [Fact]
    public void TheBonusWordGuidesPutTheMeterBackAndTheFirstSendsItsTutorialEventOnce()
    {
        using var world = new GameWorld(server: false);
        OpenLevel(world, 1);
        var places = Places();
        world.Frames(90);

        // The first call opens the fill-bonus guide with the meter lifted; after GetIt a second
        // call shows nothing, and the tutorial event counts 1.
        Game.BonuswordComponent.FirstFindBonus();
        Assert.True(Guide.FillBonusGuidance.activeSelf);
        Assert.Same(PlayMaster.instance.priorUIGroup, Game.BonuswordComponent.transform.parent);
        Guide.FillBonusGuidance.GetComponent<FillBonusGuidance>().GetIt();
        world.Frames(20);
        Assert.False(Guide.FillBonusGuidance.activeSelf);
        AssertInPlace(places);

        Game.BonuswordComponent.FirstFindBonus();
        Assert.False(Guide.FillBonusGuidance.activeSelf);
        Assert.Equal(1, Sent("teach_bonus_first"));

        // The second bonus guide lifts the meter again, which must also return to its place once
        // it closes.
        Game.BonuswordComponent.BonusSecondGuid();
        Assert.True(Guide.GetBonusWordGuidance.activeSelf);
        Assert.Same(PlayMaster.instance.priorUIGroup, Game.BonuswordComponent.transform.parent);
        Guide.GetBonusWordGuidance.GetComponent<GetBonusWordGuidance>().GetIt();
        world.Frames(20);
        Assert.False(Guide.GetBonusWordGuidance.activeSelf);
        AssertInPlace(places);
    }
}
