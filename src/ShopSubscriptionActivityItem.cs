/*
 * Shows a time-limited subscription offer with a countdown to the product's end time, opening the
 * subscription dialog marked as an activity opening. The entry destroys itself when the countdown
 * reaches zero.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class ShopSubscriptionActivityItem : ShopSubscriptionOpenDialog
{
    public Text textClock;
    private TimeSpan span;
    protected override void Start()
    {
        Initialize();
        // The button is searched in child objects, unlike the parent class, which uses its own
        // object.
        base.GetComponentInChildren<Button>().onClick.AddListener(ShowDialog);
    }

    protected override void OnDestroy()
    {
        base.GetComponentInChildren<Button>().onClick.RemoveListener(ShowDialog);
    }

    protected override void Initialize()
    {
        base.Initialize();
        // Stays blank until the first one-second tick writes the time.
        textClock.text = string.Empty;
        var endTime = Convert.ToDateTime(iapItem.endTime);
        // The end time is compared against the current UTC time.
        span = endTime - DateTime.UtcNow;
        TimersManager.SetLoopableTimer(this, 1f, delegate { OnClockText(); });
    }

    private void OnClockText()
    {
        span = span.Subtract(new TimeSpan(0, 0, 1));
        textClock.text = Utils.GetFormatTime(span);
        if (span.TotalSeconds <= 0)
        {
            // The entry removes itself from the shop when its offer ends.
            Destroy(gameObject);
        }
    }

    protected override void ShowDialog()
    {
        // Records that the dialog came from the activity entry.
        AppFacade.Instance.GetDataManager().ShopData.SubDialogOpenStyle = PurchaseData.SubscriptionDialogOpenStype.e_activity;
        UiManager.Instance.ShowDialog(DialogType.SubscriptionDialog, DialogShow.REPLACE_CURRENT, iapItem);
    }
}
