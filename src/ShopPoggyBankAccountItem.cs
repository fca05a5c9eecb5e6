/*
 * Piggy-bank offer that clears the credited amount and queues the account dialog instead of the
 * coin success dialog, once its own product has been bought.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopPoggyBankAccountItem : ShopPiggyBankItem
{
    protected override void OnPurchaseSucceed(IapItem item)
    {
        base.OnPurchaseSucceed(item);
        if (item.productId.Equals(iapItem.productId))
        {
            ShowSuccessDialog();
        }
    }

    protected override void ShowSuccessDialog()
    {
        AppFacade.Instance.GetDataManager().PiggyBankData.CreditBalance = 0;
        UiManager.Instance.ShowDialog(DialogType.PiggyBankAccountDialog, DialogShow.QUEUE, iapItem);
    }
}
