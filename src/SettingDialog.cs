/*
 * Settings panel. Start fills in the toggles, the login row, the back row and the version, then
 * wires the buttons and toggles; OnDestroy removes the same listeners. The console button appears
 * only when ConsoleManager uses the test URL. The toggle handlers save MusicIsOn and SfxIsOn to
 * PlayerData.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class SettingDialog : Dialog
{
	public Button ShopButton;
	public Button EmailButton;
	public Button HelpButton;
	public Button RateButton;
	public Button RestoreButton;
	public Button CloseButton;
	public Button BackButton;
    public Button PrivacyPolicy;
	public Toggle MusicToggle;
	public Toggle SfxToggle;
	public Toggle NotificationToggle;
	public GameObject FbLoginObj;
	public Text VersionText;
	public GameObject consoleButton; 

    protected override void Start()
    {
        base.Start();

        // Runs before the listeners are added, so setting isOn from saved data does not fire
        // OnToggleMusic or OnToggleSfx.
        Initilize();
        ShopButton.onClick.AddListener(OnShopClick);
        EmailButton.onClick.AddListener(OnEmailClick);
        HelpButton.onClick.AddListener(OnHelpClick);
        RateButton.onClick.AddListener(OnRateClick);
        RestoreButton.onClick.AddListener(OnRestoreClick);
        CloseButton.onClick.AddListener(CloseDialog);
        PrivacyPolicy.onClick.AddListener(OnPrivacyPolicyClick);
        BackButton.onClick.AddListener(OnBackHome);
        MusicToggle.onValueChanged.AddListener(OnToggleMusic);
        SfxToggle.onValueChanged.AddListener(OnToggleSfx);

		if (ConsoleManager._instacne.UseTestURL)
		{
			consoleButton.SetActive(true);
		}
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        ShopButton.onClick.RemoveListener(OnShopClick);
        EmailButton.onClick.RemoveListener(OnEmailClick);
        HelpButton.onClick.RemoveListener(OnHelpClick);
        RateButton.onClick.RemoveListener(OnRateClick);
        RestoreButton.onClick.RemoveListener(OnRestoreClick);
        CloseButton.onClick.RemoveListener(CloseDialog);
        PrivacyPolicy.onClick.RemoveListener(OnPrivacyPolicyClick);
        BackButton.GetComponent<Button>().onClick.RemoveListener(OnBackHome);
        MusicToggle.onValueChanged.RemoveListener(OnToggleMusic);
        SfxToggle.onValueChanged.RemoveListener(OnToggleSfx);
    }

    private void Initilize()
    {
        MusicToggle.isOn = AppFacade.Instance.GetDataManager().PlayerData.MusicIsOn;
        SfxToggle.isOn = AppFacade.Instance.GetDataManager().PlayerData.SfxIsOn;
		if (FacebookManager.FbIsLoggedIn)
		{
			FbLoginObj.SetActive(false);
		}
		string currScene = SceneManager.GetActiveScene().name;
		if (currScene == "Home")
		{
			// Hides the back button's parent, removing the whole row, when already in the Home
			// scene.
			BackButton.transform.parent.gameObject.SetActive(false);
		}
		VersionText.text = Application.version;
    }

    private void OnShopClick()
    {
        Sound.instance.PlayButton(Sound.Button.Default);
        UiManager.Instance.ShowDialog(DialogType.Shop, DialogShow.REPLACE_CURRENT);
    }

    private void OnEmailClick()
    {
        Sound.instance.PlayButton(Sound.Button.Default);
        PlatformUtil.SendEmail("", "", "support@mail.example");
    }

    private void OnHelpClick()
    {
        Sound.instance.PlayButton(Sound.Button.Default);
        UiManager.Instance.ShowDialog(DialogType.HelpDialog, DialogShow.REPLACE_CURRENT);
    }

    private void OnRateClick()
    {
        Sound.instance.PlayButton(Sound.Button.Default);
        UiManager.Instance.ShowDialog(DialogType.Rate, DialogShow.REPLACE_CURRENT);
    }

	private void OnRestoreClick()
	{
		Sound.instance.PlayButton(Sound.Button.Default);
	    AppFacade.Instance.GetPurchaserManager().RestorePurchases();
		// Starts the restore and closes without waiting for its result.
		CloseDialog();
	}

	private void OnPrivacyPolicyClick()
	{
		Sound.instance.PlayButton(Sound.Button.Default);
        // STACK_CURRENT keeps settings underneath the policy dialog, while the other buttons use
        // REPLACE_CURRENT.
        UiManager.Instance.ShowDialog(DialogType.PrivacyPolicyDialog, DialogShow.STACK_CURRENT);
	}

    private void OnBackHome()
    {
        Sound.instance.PlayButton(Sound.Button.Default);
        AppFacade.Instance.GetSceneLoadManager().LoadSceneAsync("Home");
    }

    private void OnToggleMusic(bool isOn)
    {
        Sound.instance.PlayButton(Sound.Button.Default);
        // ToggleMusic receives no value; the saved flag comes from the toggle's isOn.
        Music.instance.ToggleMusic();
        AppFacade.Instance.GetDataManager().PlayerData.MusicIsOn = isOn;
    }

    private void OnToggleSfx(bool isOn)
    {
        Sound.instance.PlayButton(Sound.Button.Default);
        AppFacade.Instance.GetDataManager().PlayerData.SfxIsOn = isOn;
    }

    public override void CloseDialog()
    {
		base.CloseDialog();
    }

	/// <summary>
	/// Closes settings first, then stacks the console dialog.
	/// </summary>
	public void OpenConsoleDialog()
	{
		CloseDialog();
		UiManager.Instance.ShowDialog(DialogType.ConsoleDialog, DialogShow.STACK_CURRENT);
	}
}
