/*
 * Covers the first start and later starts. AcceptPrivacyNotice, which other test classes also
 * call, waits for the privacy dialog and accepts it. With the server running, its configs replace
 * the shipped ones: a normal hint costs 45 instead of the shipped 40, and the bonus has four
 * lights instead of three. Without a server, or with one that never answers, the request ends in
 * RequestFail or RequestTimeOut and the shipped values stay. The last test checks the first
 * chapter's word data and that repeated asset bundle loads all get their asset.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class StartUpTests
{
    static bool InScene(string name) => SceneManager.GetActiveScene().name == name;

    /// <summary>The privacy notice shows on the first run; the player accepts it.</summary>
    internal static void AcceptPrivacyNotice(GameWorld world)
    {
        // RunUntil's result is asserted, so a start that never shows the notice fails here.
        Assert.True(world.RunUntil(() => Object.FindObjectOfType<PrivacyPolicyDialog>() != null));
        Object.FindObjectOfType<PrivacyPolicyDialog>().OnClickContinue();
    }

    [Fact]
    public void TheFirstStartAppliesTheServersConfigsAndOpensTheLevelScreenThenHomeOnceThePrivacyNoticeWasAccepted()
    {
        using var world = new GameWorld();
        world.Start();
        AcceptPrivacyNotice(world);
        // The wait ends on NormalHintCost reaching 45, since the shipped value is 40 and only the
        // server's config changes it.
        Assert.True(world.RunUntil(() => InScene("Main") && AppFacade.Instance.GetDataManager().SkillData.NormalHintCost == 45));
        var data = AppFacade.Instance.GetDataManager();
        Assert.Equal(new ushort[] { 45, 65, 95, 155 }, new[] { data.SkillData.NormalHintCost, data.SkillData.FingerHintCost, data.SkillData.WordHintCost, data.SkillData.SuperHintCost });
        Assert.Equal(4, data.bonusData.GetMaxLight());
        Assert.Equal(new List<string> { "4,1" }, data.HintUserGuideData.hintUserGuideOnlineData.hintPositions["moreGroups"]);
        Assert.True(data.tagData.loadonlineConfig);
        // The word-library A/B setting is saved to player prefs during the first start.
        Assert.True(UPlayerPrefs.HasKey("WordLibABconfig"));
        Assert.Empty(Engine.LoggedExceptions);

        // Once the notice is accepted, a restart goes straight to Home without showing it again.
        world.Restart();
        Assert.True(world.RunUntil(() => InScene("Home")));
        Assert.Null(Object.FindObjectOfType<PrivacyPolicyDialog>());
        Assert.Empty(Engine.LoggedExceptions);
    }

    [Fact]
    public void WithoutTheServerTheStartGoesOnWithTheShippedConfigs()
    {
        using var world = new GameWorld(server: false);
        world.Start();
        AcceptPrivacyNotice(world);
        Assert.True(world.RunUntil(() => InScene("Main")));
        var data = AppFacade.Instance.GetDataManager();
        Assert.Equal(40, data.SkillData.NormalHintCost);
        Assert.Equal(3, data.bonusData.GetMaxLight());
        // A server that is missing fails the request outright, unlike the silent one below, which
        // times out.
        Assert.Equal(RequestState.RequestFail, data.BusinessBehaviorData.RequestUrlState);
        Assert.Empty(Engine.LoggedExceptions);
    }

    [Fact]
    public void AServerThatDoesNotAnswerTimesOutAndTheShippedBusinessConfigStays()
    {
        using var world = new GameWorld(server: false);
        // Port 0 lets the system pick a free port. The listener accepts connections but never
        // replies, and http_proxy sends the game's requests to it.
        using var silent = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
        silent.Start();
        Environment.SetEnvironmentVariable("http_proxy", "http://127.0.0.1:" + ((System.Net.IPEndPoint)silent.LocalEndpoint).Port);
        world.Start();
        AcceptPrivacyNotice(world);
        // The ?. keeps the condition false until the DataManager exists.
        Assert.True(world.RunUntil(() => AppFacade.Instance.GetDataManager()?.BusinessBehaviorData.RequestUrlState == RequestState.Requesting));
        // Advancing Engine.Frame past the request's wait is enough for it to time out.
        Engine.Frame(11);
        Assert.Equal(RequestState.RequestTimeOut, AppFacade.Instance.GetDataManager().BusinessBehaviorData.RequestUrlState);
        Assert.Equal(40, AppFacade.Instance.GetDataManager().SkillData.NormalHintCost);
    }

    [Fact]
    public void TheWordLibraryLoadsTheCurrentChapterAndItsBonusWords()
    {
        using var world = new GameWorld(server: false);
        world.Start();
        // A lambda, so each call reads the current DataManager's LevelData after loading.
        var levels = () => AppFacade.Instance.GetDataManager()?.LevelData;
        Assert.True(world.RunUntil(() => levels()?.levelInfo != null));
        Assert.Equal(1, levels().currentChapter);
        Assert.Equal(new List<string> { "tea", "pot" }, levels().areaInfo[0].answers);
        // Bonus word lookup ignores case ("eat" and "EAT" both match). An answer of the level such
        // as "tea" is not a bonus word, and neither is "at".
        Assert.True(levels().ExtraWordIsContains("eat"));
        Assert.True(levels().ExtraWordIsContains("EAT"));
        Assert.False(levels().ExtraWordIsContains("tea"));
        Assert.False(levels().ExtraWordIsContains("at"));

        // Two loads of a bundle at once both get it, and so does a later one.
        var resources = AppFacade.Instance.GetResourceManager();
        var configs = new List<TextAsset>();
        // The first two loads start before the bundle is ready, and both callbacks must fire. The
        // third starts after the bundle has loaded.
        resources.LoadLocalAssetAsync<TextAsset>("config/superhighiap", "superhighiap", configs.Add);
        resources.LoadLocalAssetAsync<TextAsset>("config/superhighiap", "superhighiap", configs.Add);
        Assert.True(world.RunUntil(() => configs.Count == 2));
        resources.LoadLocalAssetAsync<TextAsset>("config/superhighiap", "superhighiap", configs.Add);
        Assert.True(world.RunUntil(() => configs.Count == 3));
        Assert.All(configs, Assert.NotNull);
    }
}
