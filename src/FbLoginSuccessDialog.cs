/*
 * A reward dialog on ClaimCoinBaseDialog that shows a 500-coin reward and reports the first login
 * when it starts.
 */
using UnityEngine;
using UnityEngine.UI;


public class FbLoginSuccessDialog : ClaimCoinBaseDialog
{
    protected override void Start()
    {
        base.Start();

        ClaimText.text = "x" + 500.ToString();
        ReportDataManager.FB_first_login();
    }
    protected override void CreditBalance()
    {
        // Adds the 500 coins, records them in the reward statistics and reports the reward.
        base.CreditBalance();
        AppFacade.Instance.GetDataManager().CurrencyData.CreditBalance(500);
        AppFacade.Instance.GetDataManager().PropStatisticsData.AddReward(0, 0, 0, 0, 500, false);
        ReportDataManager.shop_reword_all();
    }
    protected override void OnClaimClick()
    {
        base.OnClaimClick();
        // The flag is set right after the claim coroutine starts, so any later claim click only
        // closes the dialog.
        if (!AppFacade.Instance.GetDataManager().PlayerData.FacebookIsClaimCoins)
        {
            StartCoroutine(ClaimCoins());
                AppFacade.Instance.GetDataManager().PlayerData.FacebookIsClaimCoins = true;
            
        }
        else
        {
            CloseDialog();
        }
    }
}
