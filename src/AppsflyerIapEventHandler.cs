/*
 * Sends a validated purchase to AppsFlyer as its purchase event (dollar price from the price list).
 */
using System.Collections.Generic;
using System.Globalization;

public class AppsflyerIapEventHandler : IapHandlerMessage
{
    public void OnRevMessage(IapItem item)
    {
        float price = AppFacade.Instance.GetDataManager().BusinessBehaviorData.GetPrice(item.productId);
        AppsFlyer.trackRichEvent("af_purchase", new Dictionary<string, string>
        {
            { "af_revenue", price.ToString(CultureInfo.InvariantCulture) },
            { "af_currency", "USD" },
            { "af_content_id", item.productId }
        });
    }
}
