/*
 * Sends a validated purchase to Adjust as a revenue event (dollar price from the price list).
 */
using com.adjust.sdk;

public class AdjustIapEventHandler : IapHandlerMessage
{
    /// <summary>
    /// Adjust 后台的购买事件 token
    /// </summary>
    private const string PurchaseEventToken = "YOUR_ADJUST_PURCHASE_EVENT_TOKEN";

    public void OnRevMessage(IapItem item)
    {
        float price = AppFacade.Instance.GetDataManager().BusinessBehaviorData.GetPrice(item.productId);
        Adjust.trackEvent(PurchaseEventToken, price, "USD");
    }
}
