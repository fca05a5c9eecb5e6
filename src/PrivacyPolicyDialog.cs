/*
 * Shows the privacy notice with canClose cleared on Show. The link button opens the policy page,
 * and Continue saves PrivacyPolicyShown before closing.
 */
using EventUtil;
using UnityEngine;
using UnityEngine.UI;

public class PrivacyPolicyDialog : Dialog
{
    public GameObject closeBtn;
    private readonly string LinkUrl = "https://privacy.example/gdpr";


    public override void Show()
    {
        canClose = false;
        base.Show();
    }

	public void OnClickLink()
    {
        Application.OpenURL(LinkUrl);
    }

    public void OnClickContinue()
    {
        UPlayerPrefs.SetBool(PrefKeys.PrivacyPolicyShown, true);
        CloseDialog();
    }
}
