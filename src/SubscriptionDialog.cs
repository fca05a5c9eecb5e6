/*
 * Shows a subscription offer on top of PromoteDialog. While it is open, the activity panel and the
 * banner are hidden, and closing restores both. Init puts the subscription period into the
 * privilege text and shows the finger and word hint amounts; after a successful purchase, every
 * object in HideObjects is switched off.
 */
using UnityEngine;
using UnityEngine.UI;
using EventUtil;


public class SubscriptionDialog : PromoteDialog
{
    public Text TextPrivilege;
    public Text TextSpecificHint;
    public Text TextMutiHint;
    public GameObject[] HideObjects;

    protected override void Start()
    {
        base.Start();

        if (Utils.IsIphoneX())
        {
            // A value of 0 makes the scaler match the screen width only.
            GetComponent<CanvasScaler>().matchWidthOrHeight = 0;
        }
        EventDispatcher.TriggerEvent<bool>(GlobalEvents.ActivityPanelShow, false);
        EventDispatcher.TriggerEvent(GlobalEvents.HideBanner);
    }

    protected override void Init()
    {
        base.Init();

        // The text's designed content serves as the format string and the period fills its
        // placeholder, which is gone afterwards, so Init must run only once per instance.
        TextPrivilege.text = string.Format(TextPrivilege.text, IapItem.SubscriptionPeriod);

        TextSpecificHint.text = this.IapItem.curHintProduct.productFingerHint.ToString();
        TextMutiHint.text = this.IapItem.curHintProduct.productWordHint.ToString();

        if (this.IapItem.isPurchaserSucceed)
        {
            for (int i = 0; i < HideObjects.Length; ++i)
            {
                HideObjects[i].SetActive(false);
            }
        }
        int unclockAbslevel = AppFacade.Instance.GetDataManager().LevelData.unlockAbsLevel;
       string playerTag = AppFacade.Instance.GetDataManager().BusinessBehaviorData.PlayerTag;
        string groupId = AppFacade.Instance.GetDataManager().ShopData.GroupId;
    }

    public void ShowSubscriptionPrivilegeDialog()
    {
        UiManager.Instance.ShowDialog(DialogType.SubscriptionPrivilegeDialog, DialogShow.REPLACE_CURRENT);
    }

    private bool closing;

    public override void CloseDialog()
    {

        // The base close and the close event are scheduled 0.4 s later on this object, while the
        // banner and activity panel come back immediately, before the dialog is gone. A second
        // close within that time is ignored, so it cannot close the dialog underneath.
        if (closing)
        {
            return;
        }
        closing = true;
        Timer.Schedule(this, 0.4f, () =>
        {
            base.CloseDialog();
            EventDispatcher.TriggerEvent(GlobalEvents.ActivitysRewardDialogClose);
        });
        EventDispatcher.TriggerEvent(GlobalEvents.ShowBanner);
        EventDispatcher.TriggerEvent<bool>(GlobalEvents.ActivityPanelShow, true);
    }
}
