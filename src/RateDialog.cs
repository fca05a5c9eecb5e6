/*
 * Rate prompt that wires its buttons in Start, unwires them in OnDestroy and reports the popup on
 * Start. Tapping rate opens the store page, plays the sound and reports the click, but leaves the
 * dialog open.
 */
using UnityEngine;
using UnityEngine.UI;

public class RateDialog : Dialog
{
	public Button RateButton;
	public Button CloseButton;

    protected override void Start()
    {
        base.Start();
        RateButton.onClick.AddListener(OnClickRate);
        CloseButton.onClick.AddListener(CloseDialog);
        ReportDataManager.RatePopup();
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        RateButton.onClick.RemoveListener(OnClickRate);
        CloseButton.onClick.RemoveListener(CloseDialog);
	}

    public void OnClickRate()
    {
        Application.OpenURL("https://play.google.com/store/apps/details?id=YOUR_APP_ID");
        Sound.instance.PlayButton(Sound.Button.Default);
        ReportDataManager.ClickRate();
    }
}
