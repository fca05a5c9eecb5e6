/*
 * Shows the limited-sale time left as hours:minutes:seconds; the promote manager's onClockProgress
 * event updates it, and it is filled once at Start if time remains.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class ShopClockText : MonoBehaviour
{
    public Text textClock;

    private void Start()
    {
        AppFacade.Instance.GetPromoteManager().onClockProgress += OnClockProgress;
        var remainSeconds = AppFacade.Instance.GetPromoteManager().limitSaleRemainingTime;
        if (remainSeconds > 0)
        {
            OnClockProgress(remainSeconds);
        }
    }

    private void OnDestroy()
    {
        AppFacade.Instance.GetPromoteManager().onClockProgress -= OnClockProgress;
    }

    private void OnClockProgress(int remainSeconds)
    {
        var ts =  TimeSpan.FromSeconds(remainSeconds);
        // Total hours are used, so durations over a day are not wrapped; for example, 90061
        // seconds shows "25:01:01".
        var remainString = string.Format("{0:D2}:{1:D2}:{2:D2}", (int)ts.TotalHours, ts.Minutes, ts.Seconds);
        this.textClock.SetText(remainString);
    }
}
