/*
 * Support email dialog: the OK button opens an email with an empty subject and body to a fixed
 * support address through PlatformUtil and plays a click sound without closing. The cancel button
 * closes the dialog through the base close sequence, and both listeners are removed in OnDestroy.
 */
using UnityEngine;
using UnityEngine.UI;
using Facebook.Unity;

public class EmailDialog : Dialog {

	public Button OkButton;         // 确定按钮
    public Button CloseButton;      // 取消按钮

    protected override void Start()
    {
        base.Start();
        OkButton.onClick.AddListener(OnClickEmail);
        CloseButton.onClick.AddListener(CloseDialog);
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        OkButton.onClick.RemoveListener(OnClickEmail);
        CloseButton.onClick.RemoveListener(CloseDialog);
    }

    public void OnClickEmail()
    {
        string emailSubject = string.Empty;
        string emailBody = string.Empty;
        string emailAddress = "support@mail.example";
        PlatformUtil.SendEmail(emailSubject, emailBody, emailAddress);
        Sound.instance.PlayButton(Sound.Button.Default);
    }

    public override void CloseDialog()
    {
        base.CloseDialog();
    }
}
