/*
 * Limit-sale item: on any successful purchase it disables its own Button and calls
 * AddPopupProgress, animating coins only for its own product.
 */
using UnityEngine.UI;

public class ShopLimitSaleItem : ShopSaleItem
{
    protected override void Initialize()
    {
        base.Initialize();
    }
    protected override void OnPurchaseSucceed(IapItem item)
    {
        if (item.productId.Equals(iapItem.productId))
        {
            PlayCoinAnimation();
        }
        GetComponent<Button>().interactable = false;
        AppFacade.Instance.GetPromoteManager().AddPopupProgress();
    }
}
