/*
 * Piggy-bank offer that clears the credited amount and queues the account dialog instead of the
 * coin success dialog.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopPoggyBankAccountItem : ShopPiggyBankItem
{
    protected override void ShowSuccessDialog()
    {
        AppFacade.Instance.GetDataManager().PiggyBankData.CreditBalance = 0;
        UiManager.Instance.ShowDialog(DialogType.PiggyBankAccountDialog, DialogShow.QUEUE, iapItem);
    }
}
