/*
 * Logs a validated purchase to Flurry (dollar price from the price list).
 */
using System.Collections.Generic;
using System.Globalization;
using FlurrySDK;

public class FlurryIapEventHandler : IapHandlerMessage
{
    public void OnRevMessage(IapItem item)
    {
        float price = AppFacade.Instance.GetDataManager().BusinessBehaviorData.GetPrice(item.productId);
        Flurry.LogEvent("purchase", new Dictionary<string, string>
        {
            { "productId", item.productId },
            { "price", price.ToString(CultureInfo.InvariantCulture) },
            { "currency", "USD" }
        });
    }
}
