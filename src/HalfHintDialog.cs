/*
 * Shows the total hint time the player has bought and grants that time when the dialog closes.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class HalfHintDialog : Dialog
{
    public Text text;
    private float _halfHintTime = 0f;

    protected override void Start()
    {
        base.Start();
        int purchaseTime = AppFacade.Instance.GetDataManager().ShopData.PurchaseHalfHourTimes;
        int purchaseOneHour = AppFacade.Instance.GetDataManager().ShopData.PurchaseOneHourTimes;
        // Each half-hour purchase counts 0.5 h and each one-hour purchase 1 h, so 3 and 1 give
        // 2.5; the value fills the text's own format string.
        _halfHintTime += 0.5f * purchaseTime;
        _halfHintTime += purchaseOneHour;
        text.text = string.Format(text.text, _halfHintTime);
    }

    public override void CloseDialog()
    {
        base.CloseDialog();
        TimeSpan timeS = new TimeSpan((long)(_halfHintTime * TimeSpan.TicksPerHour));
        // 2.5 h becomes 2 whole hours and 30 minutes; this also runs on back press, which closes
        // through CloseDialog.
        AppFacade.Instance.GetDataManager().SkillData.AddNormalHintHalfTime((int)timeS.TotalHours, timeS.Minutes);
        AppFacade.Instance.GetDataManager().SkillData.PurchaseHintHalfTime = System.DateTime.Now;

    }
}
