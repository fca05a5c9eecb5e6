/*
 * Dialog whose play action logs the click and opens a fixed app store page in the browser.
 */
using UnityEngine;

public class AdDialog : Dialog
{
	protected override void Start () {
        base.Start();
    }

    public void OnClickPlay()
    {
        BetaLog.Log.Info("Click AdDialog");
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.wordgame");
    }
}
