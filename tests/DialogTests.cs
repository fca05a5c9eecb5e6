/*
 * Plays the game's dialogs as the player does, through taps on click handlers, the back key and
 * direct UiManager calls. It checks how dialogs stack, queue and replace each other, that each
 * dialog's close work runs once, and that the music setting survives a restart. It also checks
 * that a rate gift pays once and that a localized label fills in its value. AtHome, Tap and
 * OpenSettings are internal and used by other test classes. Back waits out the show animation
 * before pressing Escape and then the hide animation, with frames of 1/30 s each, so the next
 * dialog can be checked right after the call.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class DialogTests
{
    /// <summary>A start after the privacy notice was accepted on an earlier run: Home, once its
    /// home_load has shown the Facebook tips dialog.</summary>
    internal static GameWorld AtHome(bool server = false)
    {
        // The flag is stored before the start so that the run goes past the privacy notice to
        // Home.
        var world = new GameWorld(server);
        UPlayerPrefs.SetBool("PrivacyPolicyShown", true);
        world.Start();
        // The login tips dialog appearing marks the point where Home has finished loading, and
        // each test starts from there.
        Assert.True(world.RunUntil(() => Object.FindObjectOfType<FbLoginTipsDialog>() != null));
        return world;
    }

    /// <summary>A tap reaches every click handler of the object, as Unity's event system does.</summary>
    internal static void Tap(Component target)
    {
        // Every IPointerClickHandler on the target's object is called, not only the component
        // passed, so all handlers on a button run, as with a real tap.
        foreach (var handler in target.GetComponents<IPointerClickHandler>()) handler.OnPointerClick(new PointerEventData());
    }

    /// <summary>The player opens the settings from Home.</summary>
    internal static SettingDialog OpenSettings(GameWorld world)
    {
        // Taps the OpenDialogButton on the object named SettingButton; one frame lets the settings
        // dialog appear before it is looked up.
        Tap(GameObject.Find("SettingButton").GetComponent<OpenDialogButton>());
        world.Frames(1);
        return Object.FindObjectOfType<SettingDialog>();
    }

    /// <summary>The back key, once the show animation (0.5 s) that ignores it is over; then the hide
    /// animation (0.5 s).</summary>
    static void Back(GameWorld world)
    {
        // 16 frames of 1/30 s are about 0.53 s, just past the 0.5 s show animation during which
        // Escape is ignored; the 17 frames after the key, about 0.57 s, cover the hide animation.
        world.Frames(16);
        Input.PressKey(KeyCode.Escape);
        world.Frames(17);
    }

    static int Coins => AppFacade.Instance.GetDataManager().CurrencyData.CurrentBalance;

    [Fact]
    public void DialogsStackAndCloseInTheOrderOfTheirOptionsAndTheBackKeyClosesTheTopOneThenOffersToQuit()
    {
        using var world = AtHome();
        // AtHome leaves the tips dialog open, and the first Back closes it.
        Back(world);
        Assert.Null(Object.FindObjectOfType<FbLoginTipsDialog>());

        var setting = OpenSettings(world);
        // Help replaces Settings: after 17 frames the settings object compares equal to null, as
        // Unity objects do once destroyed, and Help is active.
        Tap(setting.HelpButton);
        world.Frames(17);
        var help = Object.FindObjectOfType<HelpDialog>();
        Assert.True(setting == null && help.gameObject.activeSelf);
        // The extra-word dialog stacks on Help: Help is hidden while it is open and shown again
        // when Back closes it.
        Tap(help.ExtraWordButton);
        world.Frames(1);
        var extraWord = GameObject.Find("ExtraWord(Clone)");
        Assert.False(help.gameObject.activeSelf);
        Back(world);
        Assert.True(extraWord == null && help.gameObject.activeSelf);
        Tap(help.HowToPlayButton);
        world.Frames(1);
        var howTo = Object.FindObjectOfType<HowToPlayDialog>();
        Assert.False(help.gameObject.activeSelf);
        var pages = howTo.GetComponentInChildren<UI.PageView>();
        // One page forward with 15 frames for the slide; the content then sits at x = -720, one
        // page width to the left.
        howTo.GetComponentInChildren<HowToPlayNavigation>().NextPage();
        world.Frames(15);
        Assert.Equal(-720f, pages.content.localPosition.x);

        // With QUEUE, Rate waits inactive until the dialogs above it are gone. The first Back
        // closes HowToPlay and shows Help again, and the second closes Help and lets Rate appear.
        var rate = (RateDialog)UiManager.Instance.ShowDialog(DialogType.Rate, DialogShow.QUEUE);
        Assert.False(rate.gameObject.activeSelf);
        Back(world);
        Assert.True(howTo == null && help.gameObject.activeSelf && !rate.gameObject.activeSelf);
        Back(world);
        Assert.True(help == null && rate.gameObject.activeSelf);
        world.Frames(1);
        Tap(rate.RateButton);
        // The rate tap is checked through Application.OpenedUrls, which records the store page it
        // opened.
        Assert.Contains("https://play.google.com/store/apps/details?id=YOUR_APP_ID", Application.OpenedUrls);
        Back(world);
        Assert.Null(Object.FindObjectOfType<Dialog>());

        // With no dialog left, Back opens the quit dialog, and its OnQuit makes the engine record
        // a quit request.
        Back(world);
        Object.FindObjectOfType<QuitDialog>().OnQuit();
        Assert.True(Engine.QuitRequested);
        Assert.Empty(Engine.LoggedExceptions);
    }

    [Fact]
    public void TheLevelScreensSettingsButtonOpensTheSettingsWhoseBackButtonLoadsHome()
    {
        // InFirstLevel starts the run in the level scene, where the settings show a back button.
        using var world = ServiceTests.InFirstLevel();
        var setting = OpenSettings(world);
        // The back button's parent is active in the settings opened from a level.
        Assert.True(setting.BackButton.transform.parent.gameObject.activeSelf);
        Tap(setting.BackButton);
        Assert.True(world.RunUntil(() => SceneManager.GetActiveScene().name == "Home"));
        Assert.Empty(Engine.LoggedExceptions);
    }

    /// <summary>
    /// Counts how many times its CloseDialog runs, after the base close, so that duplicate close
    /// work can be detected.
    /// </summary>
    class WorkDialog : Dialog
    {
        public int Work;

        public override void CloseDialog()
        {
            base.CloseDialog();
            Work++;
        }
    }

    /// <summary>
    /// A bare GameObject with a Canvas is enough for UiManager to show it as a dialog with the
    /// given option.
    /// </summary>
    static WorkDialog Open(DialogShow option)
    {
        var dialog = new GameObject("WorkDialog", typeof(Canvas)).AddComponent<WorkDialog>();
        UiManager.Instance.ShowDialog(dialog, option);
        return dialog;
    }

    [Fact]
    public void ClosingADialogRunsItsOwnCloseWorkOnceWhoeverClosesIt()
    {
        using var world = new GameWorld(server: false);
        world.Start();
        world.Frames(3);
        // under replaces whatever is current, replaced stacks on it, and replacing then replaces
        // replaced, whose close work must already have run once.
        var under = Open(DialogShow.REPLACE_CURRENT);
        var replaced = Open(DialogShow.STACK_CURRENT);
        var replacing = Open(DialogShow.REPLACE_CURRENT);
        Assert.Equal(1, replaced.Work);
        // Closing the current dialog runs replacing's close work once and shows under again,
        // because replaced was closed earlier.
        UiManager.Instance.CloseCurrentDialog();
        Assert.Equal(1, replacing.Work);
        Assert.True(under.gameObject.activeSelf);

        var top = Open(DialogShow.STACK_CURRENT);
        // A second close of the same dialog must not close under or throw; the two frames let
        // Unity destroy the closed objects, and under, which was never closed, keeps Work at 0.
        top.CloseDialog();
        top.CloseDialog();
        world.Frames(2);
        Assert.True(replaced == null && replacing == null && top == null);
        Assert.True(under != null && under.gameObject.activeSelf);
        Assert.Equal(0, under.Work);
        Assert.Empty(Engine.LoggedExceptions);
    }

    [Fact]
    public void TurningTheMusicOffStopsItAndIsRememberedAfterARestart()
    {
        using var world = AtHome();
        // Music is playing at Home before the setting is touched.
        Assert.True(Music.instance.audioSource.isPlaying);
        var setting = OpenSettings(world);
        Assert.True(setting.MusicToggle.isOn);
        // The tap turns the music off at once and plays the default button click through the sound
        // player.
        Tap(setting.MusicToggle);
        Assert.False(Music.instance.audioSource.isPlaying);
        Assert.Contains(Sound.instance.buttonClips[(int)Sound.Button.Default], Sound.instance.audioSource.Played);

        // After a restart the saved setting keeps the music silent and the toggle off.
        world.Restart();
        Assert.True(world.RunUntil(() => SceneManager.GetActiveScene().name == "Home" && Object.FindObjectOfType<FbLoginTipsDialog>() != null));
        Assert.False(Music.instance.audioSource.isPlaying);
        Assert.False(OpenSettings(world).MusicToggle.isOn);
    }

    [Fact]
    public void TheRateGiftCreditsItsCoinsOnce()
    {
        using var world = AtHome();
        int before = Coins;
        // The gift is shown and claimed twice; the second claim must not pay again, so the balance
        // is before + 25 after both rounds.
        for (int i = 0; i < 2; i++)
        {
            var rateGift = (RateGiftDialog)UiManager.Instance.ShowDialog(DialogType.RateGift);
            world.Frames(1);
            Tap(rateGift.ClaimButton);
            // The dialog closes itself after the claim, and the loop waits at most 5 seconds for
            // that.
            Assert.True(world.RunUntil(() => rateGift == null, 5));
            Assert.Equal(before + 25, Coins);
        }
        // After 30 frames the coin counter's label shows the same balance as the data.
        world.Frames(30);
        Assert.Equal((before + 25).ToString(), Object.FindObjectOfType<CurrencyBallance>().GetComponent<Text>().text);
    }

    [Fact]
    public void ALocalizedLabelShowsItsKeysTextWithItsValue()
    {
        using var world = new GameWorld(server: false);
        // The Text is added with the object so that LocalizeText finds it; the key's text then
        // shows Value, here 30, in place of its number.
        var label = new GameObject("Label", typeof(Text)).AddComponent<LocalizeText>();
        label.languageKey = "WatchVideo_Des";
        label.Value = 30;
        world.Frames(1);
        Assert.Equal("Watch a video to get 30 coins!", label.GetComponent<Text>().text);
    }
}
