/*
 * Shows a piggy-bank slot whose saved coins can be claimed for free once they reach a limit and a
 * server-timed cooldown has passed. When no free claim has been used yet, the claim area appears
 * right away. Otherwise the server time is fetched, and the code either shows the claim area or
 * starts a once-a-second countdown. Claim fetches the server time first: only once the new claim
 * time is stored does it move the piggy balance into the player's currency and count the claim,
 * and the cooldown view is then rebuilt through the same time handler.
 */
using System;
using System.Collections.Generic;
using BetaLog;
using DG.Tweening;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.UI;

public class ShopPiggyBankClaimItem : ShopBaseItem
{
    public Text textClock;
    public GameObject claimObject;
    public Image imageSlider;
    public Button claimButton;
    /// <summary>
    /// Remaining cooldown, reduced by one second on each timer tick.
    /// </summary>
    private TimeSpan span;
    private DateTime serverTime;
    private long seconds;
    private bool clockRunning;

    protected override void Start()
    {
        // Keeps the button disabled until Initialize or the server-time reply decides whether
        // claiming is allowed.
        claimButton.interactable = false;
        Initialize();
    }

    protected override void Initialize()
    {
        var freeClaimTimes = AppFacade.Instance.GetDataManager().PiggyBankData.FreeClaimTimes;
        // With no free claims used there is no cooldown, so only the coin limit decides whether
        // the button works.
        if (freeClaimTimes == 0 && !CoinIsFull())
        {
            claimObject.SetActive(true);
            claimButton.interactable = false;
            textClock.gameObject.SetActive(false);
        }
        else if (freeClaimTimes == 0 && CoinIsFull())
        {
            claimObject.SetActive(true);
            claimButton.interactable = true;
            textClock.gameObject.SetActive(false);
        }
        else
        {
            textClock.gameObject.SetActive(false);
            claimObject.SetActive(false);
            // Asks for server time with a 3-second timeout; the claim state is decided only when
            // the reply arrives in OnGetTimeSuccess.
            AppFacade.Instance.GetDownloadManager().GetStringWithTimeOut(
                "http://game.example/api/wordMania/checkCurTime", OnGetTimeSuccess, OnError, 3f);
        }
    }

    private void OnError(string error)
    {
        Log.Error(error);
    }

    private void OnGetTimeSuccess(string text, Dictionary<string, string> responseHeaders)
    {
        var claimTime = AppFacade.Instance.GetDataManager().PiggyBankData.ClaimTime;
        var serverTimeData = JsonConvert.DeserializeObject<ServerTimeData>(text);
        if (serverTimeData == null || serverTimeData.data == null || serverTimeData.data.time == null)
        {
            Log.Error("server time error");
            return;
        }

        var freeClaimTimes = AppFacade.Instance.GetDataManager().PiggyBankData.FreeClaimTimes;
        // Claims beyond the cooldown table reuse its last entry; with three cooldowns and
        // FreeClaimTimes 5 the index becomes 2.
        if (freeClaimTimes >= iapItem.piggybankfreecd.Length)
        {
            freeClaimTimes = iapItem.piggybankfreecd.Length - 1;
        }

        var timeStamp = 0L;
        long.TryParse(serverTimeData.data.time, out timeStamp);
        serverTime = Utils.GetDateTime(timeStamp);
        var cd = Convert.ToInt64(iapItem.piggybankfreecd[freeClaimTimes]);
        // Elapsed time since the last claim, measured against server time.
        var freeTime = serverTime.Subtract(claimTime);
        var cdTime = TimeSpan.FromSeconds(cd);
        // Example: a cooldown of 3600 with 600 seconds elapsed falls to the else branch with 3000
        // seconds left, shown as 00:49:59 after the first tick.
        if (freeTime > cdTime)
        {
            claimObject.SetActive(true);
            textClock.gameObject.SetActive(false);
            if (CoinIsFull())
            {
                claimButton.interactable = true;
            }
            else
            {
                claimButton.interactable = false;
            }
        }
        else
        {
            seconds = 0L;
            span = cdTime - freeTime;
            // One loop timer per item: a later reply only resets span, so the countdown never
            // ticks twice a second.
            if (!clockRunning)
            {
                clockRunning = true;
                TimersManager.SetLoopableTimer(this, 1f, delegate { OnClockText(); });
            }
            claimObject.SetActive(false);
            textClock.gameObject.SetActive(true);
        }
    }

    protected override void OnDestroy()
    {
    }

    public void Claim()
    {
        // Disabled at once so one cooldown period allows one claim.
        claimButton.interactable = false;
        // Paid in OnClaimTime, after the claim time is stored: a failed time request pays nothing.
        AppFacade.Instance.GetDownloadManager().GetStringWithTimeOut(
            "http://game.example/api/wordMania/checkCurTime", OnClaimTime, OnError, 3f);
    }

    private void OnClaimTime(string text, Dictionary<string, string> responseHeaders)
    {
        var serverTimeData = JsonConvert.DeserializeObject<ServerTimeData>(text);
        if (serverTimeData == null || serverTimeData.data == null || serverTimeData.data.time == null)
        {
            Log.Error("server time error");
            return;
        }

        var timeStamp = 0L;
        long.TryParse(serverTimeData.data.time, out timeStamp);
        AppFacade.Instance.GetDataManager().PiggyBankData.ClaimTime = Utils.GetDateTime(timeStamp);
        var currencyBalance = AppFacade.Instance.GetDataManager().PiggyBankData.CurrencyBalance;
        AppFacade.Instance.GetDataManager().CurrencyData.CreditBalance(currencyBalance);
        AppFacade.Instance.GetDataManager().PiggyBankData.CurrencyBalance = 0;
        // Records the claimed amount in CreditBalance so a success dialog can read it.
        AppFacade.Instance.GetDataManager().PiggyBankData.CreditBalance = currencyBalance;
        AppFacade.Instance.GetDataManager().PiggyBankData.FreeClaimTimes++;
        imageSlider.DOFillAmount(0f, 0.2f);
        EventUtil.EventDispatcher.TriggerEvent(GlobalEvents.PiggyBankClaim);
        // Reuses the same reply to rebuild the claim area and countdown against the claim time
        // just stored.
        OnGetTimeSuccess(text, responseHeaders);
    }

    protected void ShowSuccessDialog(int coins)
    {
        UiManager.Instance.ShowDialog(DialogType.ShopSuccessDialog, DialogShow.QUEUE, iapItem);
    }

    private void OnApplicationFocus(bool focus)
    {
    }

    private void OnClockText()
    {
        seconds++;
        span = span.Subtract(new TimeSpan(0, 0, 1));
        // At zero the claim area returns, and the button works only if the coin limit is met.
        if (span.TotalSeconds <= 0)
        {
            claimObject.SetActive(true);
            textClock.gameObject.SetActive(false);
            claimButton.interactable = CoinIsFull();
        }

        // Uses whole TotalHours, so hours can pass 24; 90000 seconds shows as 25:00:00.
        var formattedClock = string.Format("{0:D2}:{1:D2}:{2:D2}", (int) span.TotalHours, span.Minutes, span.Seconds);
        textClock.SetText(formattedClock);
    }

    private bool CoinIsFull()
    {
        var currencyBalance = AppFacade.Instance.GetDataManager().PiggyBankData.CurrencyBalance;
        var limitCoins = iapItem.piggybanklimitcoins;
        return currencyBalance >= limitCoins;
    }
}
