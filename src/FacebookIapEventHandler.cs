/*
 * Logs a validated purchase to Facebook's app events (dollar price from the price list).
 */
using System.Collections.Generic;
using Facebook.Unity;

public class FacebookIapEventHandler : IapHandlerMessage
{
    public void OnRevMessage(IapItem item)
    {
        float price = AppFacade.Instance.GetDataManager().BusinessBehaviorData.GetPrice(item.productId);
        FB.LogPurchase(price, "USD", new Dictionary<string, object>
        {
            { "fb_content_id", item.productId }
        });
    }
}
