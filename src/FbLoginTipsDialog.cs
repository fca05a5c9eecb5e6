/*
 * A prompt dialog that reports it was shown when it starts; both of its buttons are wired to
 * CloseDialog, and their listeners are removed in OnDestroy.
 */
using UnityEngine;
using UnityEngine.UI;
using Facebook.Unity;

public class FbLoginTipsDialog : Dialog
{
    public Button FbLoginButton;         // 登录Facebook账号
    public Button CloseButton;           // 不想登录

    protected override void Start()
    {
        base.Start();
        CloseButton.onClick.AddListener(CloseDialog);
        FbLoginButton.onClick.AddListener(CloseDialog);

        ReportDataManager.FB_popup();
    }
    protected override void OnDestroy()
    {
        base.OnDestroy();
        CloseButton.onClick.RemoveListener(CloseDialog);
        FbLoginButton.onClick.RemoveListener(CloseDialog);
    }
    public override void CloseDialog()
    {
        base.CloseDialog();
    }
}
