/*
 * Rate reward dialog showing x25. Only the first claim runs the ClaimCoins coroutine and sets
 * IsRateClaimCoin; later claims just close. CreditBalance adds 25 coins and records them in the
 * reward statistics.
 */
using UnityEngine;

public class RateGiftDialog : ClaimCoinBaseDialog
{
    protected override void Start()
    {
        base.Start();
        this.ClaimText.text = "x"+ 25.ToString();
    }

    protected override void CreditBalance()
    {
        AppFacade.Instance.GetDataManager().CurrencyData.CreditBalance(25);
		AppFacade.Instance.GetDataManager().PropStatisticsData.AddReward(0, 0, 0, 0, 25, false,0);
        ReportDataManager.shop_reword_all();

    }

    protected override void OnClaimClick()
    {
        base.OnClaimClick();
        if (!AppFacade.Instance.GetDataManager().PlayerData.IsRateClaimCoin)
        {
            this.StartCoroutine(ClaimCoins());
            AppFacade.Instance.GetDataManager().PlayerData.IsRateClaimCoin = true;
        }
        else
        {
            CloseDialog();
        }
    }

}
