/*
 * Runs the game's service features end to end inside a GameWorld: Facebook login and its one-time
 * coin reward, the reminder notification scheduled on pause, the choice between server and local
 * progress after a login, and the developer console's commands. InFirstLevel, Open and Command put
 * the game into a known state. The world starts, the privacy notice is accepted and the Main scene
 * runs with PlayMaster set. Each test then drives the UI with taps and scene loads, advances
 * frames with RunUntil or Frames, and reads results back through the DataManager that AppFacade
 * holds. Three of the four tests also check that Engine logged no exception.
 */
using Facebook.Unity;
using com.words.game.wordguess.notify;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using static DialogTests;

public class ServiceTests
{
    /// <summary>
    /// An expression-bodied property, so each read asks AppFacade again and sees the DataManager it
    /// holds at that moment, even after scene loads.
    /// </summary>
    static DataManager Data => AppFacade.Instance.GetDataManager();

    static bool InScene(string name) => SceneManager.GetActiveScene().name == name;

    /// <summary>The first run: the player accepts the privacy notice and plays level 1.</summary>
    internal static GameWorld InFirstLevel(bool server = false)
    {
        var world = new GameWorld(server);
        world.Start();
        StartUpTests.AcceptPrivacyNotice(world);
        // RunUntil's result is asserted, so a run that never reaches Main with PlayMaster set
        // fails here rather than in the calling test.
        Assert.True(world.RunUntil(() => InScene("Main") && PlayMaster.instance != null));
        world.Frames(2);
        return world;
    }

    static T Open<T>(GameWorld world, DialogType type, object param = null) where T : Dialog
    {
        // The cast throws if the dialog shown for this DialogType is not a T, so a wrong type
        // argument fails at once.
        var dialog = (T)UiManager.Instance.ShowDialog(type, DialogShow.REPLACE_CURRENT, param);
        // One frame lets the new dialog set itself up before the caller reads its fields.
        world.Frames(1);
        return dialog;
    }

    [Fact]
    public void LoggingInHidesTheLoginButtonAndTheRewardIsPaidOnceOnly()
    {
        using var world = AtHome();
        var loginButton = GameObject.Find("HomeCanvas").transform.Find("FbLoginButton").gameObject;
        var tips = Object.FindObjectOfType<FbLoginTipsDialog>();
        world.Frames(1);
        Tap(tips.FbLoginButton);
        // Unity's overloaded == reports a destroyed object as null, so tips == null turns true
        // once the login closes the tips dialog.
        Assert.True(world.RunUntil(() => FacebookManager.FbIsLoggedIn && tips == null, 5));
        Assert.False(loginButton.activeSelf);

        // The balance is taken after login but before the reward is claimed, so the check below
        // measures the reward alone. For example, 1200 coins here must become 1700.
        int coins = Data.CurrencyData.CurrentBalance;
        // Reloading Home is what brings up FbLoginSuccessDialog after the login.
        AppFacade.Instance.GetSceneLoadManager().LoadSceneAsync("Home");
        Assert.True(world.RunUntil(() => Object.FindObjectOfType<FbLoginSuccessDialog>() != null, 5));
        var reward = Object.FindObjectOfType<FbLoginSuccessDialog>();
        world.Frames(1);
        Tap(reward.ClaimButton);
        Assert.True(world.RunUntil(() => reward == null, 5));
        Assert.Equal(coins + 500, Data.CurrencyData.CurrentBalance);

        // The second reload of Home must not offer the reward again. Once the old HomeStart is
        // destroyed, 60 frames give any dialog time to appear. No dialog and an unchanged balance
        // show the reward was paid only once.
        var home = Object.FindObjectOfType<HomeStart>();
        AppFacade.Instance.GetSceneLoadManager().LoadSceneAsync("Home");
        Assert.True(world.RunUntil(() => home == null));
        world.Frames(60);
        Assert.Null(Object.FindObjectOfType<Dialog>());
        Assert.Equal(coins + 500, Data.CurrencyData.CurrentBalance);
        Assert.Empty(Engine.LoggedExceptions);
    }

    [Fact]
    public void TheReminderIsScheduledInTheBackgroundAndTheSwitchTurnsItOffOrAsksForThePermission()
    {
        using var world = InFirstLevel();
        // Pausing schedules exactly one notification and also records times in
        // ProcessData.NotifiTimes, and resuming clears the schedule.
        Engine.SendApplicationPause(true);
        Assert.Equal("com.games.wordswitch.android.en", Assert.Single(NotificationUtil.Scheduled.Values).AppId);
        Assert.NotEmpty(Data.ProcessData.NotifiTimes);
        Engine.SendApplicationPause(false);
        Assert.Empty(NotificationUtil.Scheduled);

        var setting = Open<SettingDialog>(world, DialogType.SettingDialog);
        Assert.True(setting.NotificationToggle.isOn);
        // The toggle is tapped while paused. Turning reminders off must also drop what the pause
        // scheduled, and a later pause must schedule nothing.
        Engine.SendApplicationPause(true);
        Tap(setting.NotificationToggle);
        // The default passed to GetBool is true, so a missing key would read as on. Asserting
        // false proves the off state was written.
        Assert.False(UPlayerPrefs.GetBool(PrefKeys.PlayerNotificationIsOn, true));
        Assert.Empty(NotificationUtil.Scheduled);
        Engine.SendApplicationPause(false);
        Engine.SendApplicationPause(true);
        Assert.Empty(NotificationUtil.Scheduled);
        Engine.SendApplicationPause(false);

        NotificationUtil.Enabled = false; // not allowed, never asked: the permission is asked at once
        Tap(setting.NotificationToggle);
        // Here the default is false, so true proves the on state was written. The one permission
        // request comes straight from the tap.
        Assert.True(UPlayerPrefs.GetBool(PrefKeys.PlayerNotificationIsOn, false));
        Assert.Equal(1, NotificationUtil.PermissionRequests);
        // Reminders are turned off again so the refused case starts from off.
        Tap(setting.NotificationToggle);
        NotificationUtil.Enabled = false; // refused: the prompt explains, then asks again
        Tap(setting.NotificationToggle);
        world.Frames(1);
        // The explanation prompt is found by the name of its cloned object. Continuing from it
        // makes the second permission request.
        var prompt = GameObject.Find("PushContinueDialog(Clone)").GetComponent<PushDialog>();
        prompt.OnContinueClick();
        Assert.Equal(2, NotificationUtil.PermissionRequests);
        Engine.SendApplicationPause(true);
        // With reminders on after the second request, a pause schedules a single reminder again.
        Assert.Single(NotificationUtil.Scheduled);
    }

    [Fact]
    public void AFacebookLoginOffersTheServersProgressWhenItDiffersAndKeepsThePlayersChoice()
    {
        using var world = AtHome(server: true);
        // The server keeps the player's progress in this JSON file, so the test sets the server's
        // side by writing it and reads it back through ServerLevel.
        var saved = Path.Combine(world.Folder, "serverstate", "progress.json");
        int ServerLevel() => (int)JObject.Parse(File.ReadAllText(saved))["level"];
        SyncServerDataDialog LogIn()
        {
            // Logging out first makes every LogIn a fresh login that runs the progress comparison
            // again.
            FB.LogOut();
            FacebookManager.PromptForLogin(null);
            // RunUntil's result is ignored, so LogIn returns null when no comparison dialog
            // appears, which the same-level case relies on.
            world.RunUntil(() => Object.FindObjectOfType<SyncServerDataDialog>() != null, 3);
            return Object.FindObjectOfType<SyncServerDataDialog>();
        }
        // Levels 1-4 won on another device, and this one at level 1: the player keeps the local level.
        File.WriteAllText(saved, "{\"level\":5,\"last_time\":1700000000}");
        var compare = LogIn();
        world.Frames(1);
        Assert.True(Data.PlayerData.FbLogined);
        Assert.Equal(new[] { "5", "1", "14/11/2023" }, new[] { compare.ServerLevelText.text, compare.LocalLevelText.text, compare.ServerTimeText.text });
        Tap(compare.UseLocalButton);
        world.Frames(1);
        Tap(Object.FindObjectOfType<SyncServerTipDialog>().OkButton);
        // Keeping local progress uploads it, so the server file goes from level 5 to the local
        // level 1.
        Assert.True(world.RunUntil(() => ServerLevel() == 1, 5));

        // Thirty frames let the upload and dialogs settle before the next login compares the two
        // sides.
        world.Frames(30);
        // The same level on both sides: nothing to choose.
        Assert.Null(LogIn());

        // Level 5 saved again elsewhere: the player takes the server's progress.
        File.WriteAllText(saved, "{\"level\":5,\"last_time\":1700000000}");
        compare = LogIn();
        world.Frames(1);
        Tap(compare.UseFbButton);
        world.Frames(1);
        var confirm = Object.FindObjectOfType<SyncServerTipDialog>();
        Assert.Equal("Use Facebook progress", confirm.ButtonText.text);
        Tap(confirm.OkButton);
        // The server's stored level 5 arrives locally as unlockAbsLevel 4, one below it, and
        // taking it returns the game to Home.
        Assert.Equal(4, Data.LevelData.unlockAbsLevel);
        Assert.True(InScene("Home"));
        Assert.Empty(Engine.LoggedExceptions);
    }

    internal static void Command(ConsoleDialog console, string name, string input = "")
    {
        // Single throws when no console item, or more than one, has that button text, so a renamed
        // command fails here.
        var item = console.ItemTransform.GetComponentsInChildren<ConsoleItem>().Single(i => i.buttontext.text == name);
        // The input is written into the item's field before its button is clicked, because the
        // command reads it on click.
        item.InpuText.text = input;
        item.ClickButton();
    }

    [Fact]
    public void EachConsoleCommandChangesWhatItSays()
    {
        using var world = InFirstLevel();
        var setting = Open<SettingDialog>(world, DialogType.SettingDialog);
        // The settings dialog shows the console button in this build, and OpenConsoleDialog opens
        // the console directly.
        Assert.True(setting.consoleButton.activeSelf);
        setting.OpenConsoleDialog();
        world.Frames(1);
        var console = Object.FindObjectOfType<ConsoleDialog>();
        // The console lists status lines as Text under content. One of them must read exactly this
        // string.
        Assert.Contains(console.content.GetComponentsInChildren<Text>(), t => t.text == "服务器？:测试服");

        int coins = Data.CurrencyData.CurrentBalance;
        Command(console, "增加金币", "100");
        Assert.Equal(coins + 100, Data.CurrencyData.CurrentBalance);
        int progress = Data.bonusData.Bonusprogress_currentNum;
        Command(console, "局内增加Bonus进度");
        // Only a change is checked, since the step this command adds is not fixed here.
        Assert.NotEqual(progress, Data.bonusData.Bonusprogress_currentNum);
        Command(console, "增加Bonus灯泡", "3");
        Assert.Equal(3, Data.bonusData.BonusLightNum);
        Command(console, "解锁四道具");
        Assert.True(Data.PlayerData.NormalHintUnlocked && Data.PlayerData.PickspaceHintUnlocked && Data.PlayerData.RevealWordHintUnlocked && Data.PlayerData.SuperHintUnlocked);
        Assert.Empty(Engine.LoggedExceptions);

        // The level command runs after the exception check. Input 4 gives unlockAbsLevel 3, the
        // same one-below offset as the synced level above.
        Command(console, "修改关卡", "4");
        Assert.Equal(3, Data.LevelData.unlockAbsLevel);
    }
}
