/*
 * Limited-time sale popup on PromoteDialog: Init chooses the in-app offer stored in promotionItem.
 * A LimitSaleEnd listener, added in Start and removed in OnDestroy, closes the dialog when the
 * sale ends.
 */
using UnityEngine;

/// <summary>
/// 限时促销弹窗
/// </summary>
public class LimitSaleDialog : PromoteDialog
{

    public ShopClockText clockText;
    protected override void Start()
    {
        base.Start();
        EventUtil.EventDispatcher.AddEventListener(GlobalEvents.LimitSaleEnd, OnLimitSaleEnd);
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        EventUtil.EventDispatcher.RemoveEventListener(GlobalEvents.LimitSaleEnd, OnLimitSaleEnd);
    }

    /// <summary>
    /// 初始化购物车
    /// </summary>
    protected override void Init()
    {
        bool noAds = AppFacade.Instance.GetDataManager().PlayerData.IsRemoveAd;
        var iapStore = AppFacade.Instance.GetDataManager().BusinessBehaviorData.BusinessData.IapStore;

        // Buyers get the offer tied to their highest-priced purchase, or the default limited offer
        // when that lookup finds nothing; an empty index returns early and leaves promotionItem
        // unchanged. Non-buyers get the default offer.
        if (AppFacade.Instance.GetDataManager().PlayerData.IsBuy)
        {
            // 找到最大的iap礼包的价格索引
            string maxPriceIndex = AppFacade.Instance.GetDataManager().GetMaxPriceIapItem();
            if (string.IsNullOrEmpty(maxPriceIndex))
            {
                return;
            }
            IapItem tempIap = iapStore.GetIapItemContainsPurchasedItem(maxPriceIndex);
            if (tempIap == null)
            {
                // 如果为null代表该档位是最后一档并且没买过
                promotionItem.iapItem = iapStore.GetDefaultLimitedOfferIapItem();
            }
            else
            {
                promotionItem.iapItem = tempIap;
            }
        }
        else
        {
            promotionItem.iapItem = iapStore.GetDefaultLimitedOfferIapItem();
        }
        // True when ads are already removed or when the chosen offer's isNoAds flag is false.
        promotionItem.isRemoveAds = noAds || !promotionItem.iapItem.isNoAds;
        promotionItem.dialog = this;
    }

    void OnLimitSaleEnd()
    {
        // 只关闭正在显示的自己，被隐藏时关闭会关掉当前的其他弹窗
        if (gameObject.activeSelf)
        {
            CloseDialog();
        }
    }
}
