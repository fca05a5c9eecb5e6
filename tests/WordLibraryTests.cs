/*
 * Tests the word-library updater, AssetBundleManager, across starts. An update downloads into
 * BundleCache under persistentDataPath and then copies the files into OnlineBundles. On success
 * the cache is removed. On a copy failure it is kept and the next start installs. Updater looks
 * the manager up by name, Installed builds an OnlineBundles path, and UpdateDone waits until the
 * updater exists and reports IsDone. The tests check the install and play into chapter 2, a later
 * start that downloads nothing, an unreachable server followed by a manual update, a blocked
 * install and a file missing on the server.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The word-library update: the server stand-in offers version 2 (chapter 2 and a new level count).
public class WordLibraryTests
{
    /// <summary>
    /// Returns null until the manager exists, which UpdateDone checks before reading IsDone.
    /// </summary>
    static AssetBundleManager Updater() => AppFacade.Instance.GetManager<AssetBundleManager>("AssetBundleManager");
    static LevelData Levels() => AppFacade.Instance.GetDataManager()?.LevelData;
    static string Installed(string name) => Path.Combine(Application.persistentDataPath, "OnlineBundles", name);
    static bool UpdateDone(GameWorld world) => world.RunUntil(() => Updater() != null && Updater().IsDone);

    [Fact]
    public void TheFirstStartInstallsTheNewerLibraryAndNextAfterChapterOnesLastLevelOpensChapterTwo()
    {
        using var world = new GameWorld();
        LevelPlayTests.SetPlayer(8, LevelPlayTests.BonusGuidesSeen.Append("noviceguidance_lighting").Append("pb_active").ToArray());
        world.Start();
        Assert.True(UpdateDone(world));
        Assert.Equal(emState.Done, Updater().CurrentState);
        Assert.Equal("2", Updater().GetWordVersion());
        foreach (var name in new[] { "ResourcesManifest.cfg", "online", "level/chapter_2.unity3d", "level/chapter_2.unity3d.manifest", "level/levelcountdata.unity3d" })
            Assert.True(File.Exists(Installed(name)), name);
        // A successful update leaves no BundleCache behind.
        Assert.False(Directory.Exists(Path.Combine(Application.persistentDataPath, "BundleCache")));

        StartUpTests.AcceptPrivacyNotice(world);
        LevelPlayTests.WaitForBoard(world);
        LevelPlayTests.Solve(world);
        LevelPlayTests.WaitForNextButton(world);
        LevelPlayTests.WinPanel.NextButtonClick();
        // Next after chapter one's last level loads chapter 2 from the installed library, with a
        // board of nine cells.
        Assert.True(world.RunUntil(() => Levels().currentChapter == 2 && LevelPlayTests.Game.allCellSorted.Count == 9));
        Assert.Equal(new List<string> { "sun", "sky", "sea" }, Levels().levelInfo.areaList[0].answers);
        Assert.Null(Object.FindObjectOfType<CommingSoonDialog>());
        // Chapter 2's background is fetched into the cache.
        var backgrounds = AppFacade.Instance.GetDataManager().ListBackgroundData.GetListUrlByChapter(2);
        Assert.NotEmpty(backgrounds);
        // Each background URL of chapter 2 must reach the cache.
        Assert.True(world.RunUntil(() => backgrounds.All(Utils.IsCacheExists)));
        Assert.Empty(Engine.LoggedExceptions);
    }

    [Fact]
    public void TheNextStartReadsTheInstalledLibraryFirstAndDownloadsNothing()
    {
        using var world = new GameWorld();
        world.Start();
        Assert.True(UpdateDone(world));
        world.Restart();
        // Only requests made after the restart are counted. They include the manifest check but no
        // .unity3d bundle, and the installed level counts {9, 3} are read.
        int before = world.Server.Requests.Count;
        Assert.True(UpdateDone(world));
        Assert.Equal(emErrorCode.None, Updater().ErrorCode);
        var requests = world.Server.Requests.ToArray().Skip(before);
        Assert.DoesNotContain(requests, r => r.Contains(".unity3d"));
        Assert.Contains(requests, r => r.EndsWith("/android/ResourcesManifest.cfg"));
        Assert.Equal(new List<int> { 9, 3 }, Levels().LevelCountData.levelCount);
    }

    [Fact]
    public void AnUnreachableServerEndsInInvalidUrlWithTheShippedLevelsAndALaterUpdateSucceeds()
    {
        using var world = new GameWorld(server: false);
        UPlayerPrefs.SetString("WordLibABconfig", "A");
        world.Start();
        Assert.True(UpdateDone(world));
        // Without a server the updater stops in Error with InvalidURL, installs nothing, and the
        // shipped chapter 1 with level counts {9} stays in use.
        Assert.Equal(emErrorCode.InvalidURL, Updater().ErrorCode);
        Assert.Equal(emState.Error, Updater().CurrentState);
        Assert.False(File.Exists(Installed("ResourcesManifest.cfg")));
        Assert.Equal(new List<string> { "tea", "pot" }, Levels().levelInfo.areaList[0].answers);
        Assert.Equal(new List<int> { 9 }, Levels().LevelCountData.levelCount);

        world.StartServer();
        // Once the server is up, calling UpdateWordLib directly installs chapter 2 without a
        // restart.
        Updater().UpdateWordLib(0f);
        Assert.True(UpdateDone(world));
        Assert.Equal(emErrorCode.None, Updater().ErrorCode);
        Assert.True(File.Exists(Installed("level/chapter_2.unity3d")));
    }

    [Fact]
    public void AFileThatCannotBeInstalledEndsInCopyCacheFileFailedAndTheNextStartInstallsTheLibrary()
    {
        using var world = new GameWorld();
        // A folder stands where the new level count goes, as a locked file would.
        var blocked = Installed("level/levelcountdata.unity3d");
        Directory.CreateDirectory(blocked);
        world.Start();
        Assert.True(UpdateDone(world));
        // Copying onto the folder fails, so the error is CopyCacheFileFailed and the downloaded
        // files stay in BundleCache.
        Assert.Equal(emErrorCode.CopyCacheFileFailed, Updater().ErrorCode);
        Assert.True(Directory.Exists(Path.Combine(Application.persistentDataPath, "BundleCache")));

        Directory.Delete(blocked);
        world.Restart();
        Assert.True(UpdateDone(world));
        Assert.Equal(emErrorCode.None, Updater().ErrorCode);
        // With the folder gone, the next start installs the level count file where the folder
        // stood.
        Assert.True(File.Exists(blocked));
    }

    [Fact]
    public void AFileMissingOnTheServerEndsInDownloadFailedAndInstallsNothing()
    {
        using var world = new GameWorld(server: false);
        // The shipped server data is copied into the world's folder so one manifest can be deleted
        // without touching the shipped copy.
        var shipped = Path.Combine(System.AppContext.BaseDirectory, "serverdata");
        var data = Path.Combine(world.Folder, "serverdata");
        foreach (var file in Directory.GetFiles(shipped, "*", SearchOption.AllDirectories))
        {
            Directory.CreateDirectory(Path.GetDirectoryName(file.Replace(shipped, data)));
            File.Copy(file, file.Replace(shipped, data));
        }
        File.Delete(Path.Combine(data, "wordlib", "level", "chapter_2.unity3d.manifest"));
        // Port 0 lets the system pick a free port, and http_proxy sends the game's requests to
        // this server.
        using var server = new GameServer(0, data, Path.Combine(world.Folder, "serverstate"));
        Environment.SetEnvironmentVariable("http_proxy", server.ProxyUrl);
        world.Start();
        Assert.True(UpdateDone(world));
        Assert.Equal(emErrorCode.DownloadFailed, Updater().ErrorCode);
        // A missing file ends the update in DownloadFailed before anything is copied, so no
        // OnlineBundles folder exists.
        Assert.False(Directory.Exists(Path.Combine(Application.persistentDataPath, "OnlineBundles")));
    }
}
