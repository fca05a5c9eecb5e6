/*
 * Button that opens its configured dialog type, replacing the current dialog.
 */
using UnityEngine;

public class OpenDialogButton : BaseButton
{
    public DialogType Type;

    protected override void OnClick()
    {
        base.OnClick();
        // When a play session exists and its shop guide check passes, the guide is cleared and a
        // saved flag marks the shop guidance as done.
        if(PlayMaster.instance != null && PlayMaster.instance.classicGame.ShowShopGuide(-100)) { 
            PlayMaster.instance.userGuide.InitUserGuide(UserGuid.GuideType.None);
            UPlayerPrefs.SetBool("noviceguidance_shopremovead", true);
        }
        UiManager.Instance.ShowDialog(this.Type, DialogShow.REPLACE_CURRENT, null);
    }
}
