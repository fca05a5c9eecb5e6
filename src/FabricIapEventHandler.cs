/*
 * Logs a validated purchase to Fabric Answers (dollar price from the price list).
 */
using Fabric.Answers;

public class FabricIapEventHandler : IapHandlerMessage
{
    public void OnRevMessage(IapItem item)
    {
        float price = AppFacade.Instance.GetDataManager().BusinessBehaviorData.GetPrice(item.productId);
        Answers.LogPurchase((decimal)price, "USD", item.productId);
    }
}
