/*
 * A help menu dialog. Two buttons play a click sound and open the how-to-play or the extra-word
 * dialog through UiManager in STACK_CURRENT mode, and the close button runs the base close. Every
 * listener added in Start is removed in OnDestroy.
 */
using UnityEngine;
using UnityEngine.UI;

public class HelpDialog : Dialog{

    public Button HowToPlayButton;       // How to Play 按钮
    public Button ExtraWordButton;       // Extra Word 按钮
    public Button CloseButton;           // 关闭界面按钮

    protected override void Start()
    {
        base.Start();
        HowToPlayButton.onClick.AddListener(OnOpenHowToPlayDialog);
        ExtraWordButton.onClick.AddListener(OnOpenExtraWordDialog);
        CloseButton.onClick.AddListener(CloseDialog);
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        HowToPlayButton.onClick.RemoveListener(OnOpenHowToPlayDialog);
        ExtraWordButton.onClick.RemoveListener(OnOpenExtraWordDialog);
        CloseButton.onClick.RemoveListener(CloseDialog);
    }

    // 打开How to Play界面
    private void OnOpenHowToPlayDialog()
    {
        Sound.instance.PlayButton(Sound.Button.Default);
        UiManager.Instance.ShowDialog(DialogType.HowtoPlay, DialogShow.STACK_CURRENT);
    }

    // 打开Extra Word界面
    private void OnOpenExtraWordDialog()
    {
        Sound.instance.PlayButton(Sound.Button.Default);
        UiManager.Instance.ShowDialog(DialogType.ExtraWord, DialogShow.STACK_CURRENT);
    }
   
}
