/*
 * Makes a whole shop entry a button that opens the subscription dialog, recording that it was
 * opened from the shop.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopSubscriptionOpenDialog : ShopSaleItem
{
    protected override void Start()
    {
        Initialize();
        // The Button must sit on this same object.
        base.GetComponent<Button>().onClick.AddListener(ShowDialog);
    }

    protected override void OnDestroy()
    {
        base.GetComponent<Button>().onClick.RemoveListener(ShowDialog);
    }

    protected virtual void ShowDialog()
    {
        // Set before the dialog opens so it can tell where it was opened from.
        AppFacade.Instance.GetDataManager().ShopData.SubDialogOpenStyle = PurchaseData.SubscriptionDialogOpenStype.e_shop;
        UiManager.Instance.ShowDialog(DialogType.SubscriptionDialog, DialogShow.REPLACE_CURRENT, iapItem);
    }
}
