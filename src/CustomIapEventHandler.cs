/*
 * Records a purchase the server validated: the product count in PurchaseData, the paying-player
 * flag, the pay history in BusinessBehaviorData (spend, last product, days since the last pay) and
 * the spend-based player tag, then the purchase reports.
 */
public class CustomIapEventHandler : IapHandlerMessage
{
    public void OnRevMessage(IapItem item)
    {
        DataManager dataManager = AppFacade.Instance.GetDataManager();
        BusinessBehaviorData behaviorData = dataManager.BusinessBehaviorData;
        bool firstPay = !dataManager.PlayerData.IsBuy;

        dataManager.ShopData.AddPurchasedItem(item.productId);
        dataManager.PlayerData.IsBuy = true;
        behaviorData.PayMoneyCount += behaviorData.GetPrice(item.productId);
        behaviorData.theLastPayProductID = item.productId;
        behaviorData.SubPlayerPayDistance();
        behaviorData.ReTaggingPlayerOwingtoPay();

        if (firstPay)
        {
            ReportDataManager.FirstPaySuccess(item);
        }
        ReportDataManager.PurchaseSuccess(item);
        ReportDataManager.ShopSuccess(item.product);
    }
}
