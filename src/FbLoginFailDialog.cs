/*
 * A dialog whose OK and cancel buttons both run the base close sequence; the listeners added in
 * Start are removed again in OnDestroy.
 */
using UnityEngine;
using UnityEngine.UI;

public class FbLoginFailDialog : Dialog
{
    public Button OkButton;         // 确定按钮
    public Button CloseButton;      // 取消按钮

    protected override void Start()
    {
        base.Start();
        OkButton.onClick.AddListener(CloseDialog);
        CloseButton.onClick.AddListener(CloseDialog);
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        OkButton.onClick.RemoveListener(CloseDialog);
        CloseButton.onClick.RemoveListener(CloseDialog);
    }

    public override void CloseDialog()
    {
        base.CloseDialog();
    }
}
