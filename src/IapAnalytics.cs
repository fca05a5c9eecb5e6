/*
 * Purchase types: a receiver for IapItem messages, IapType for purchase categories, and a
 * byte-sized IapAnalyticsEvent that names analytics channels.
 */
using UnityEngine;
using UnityEngine.Purchasing;

public interface IapHandlerMessage
{
    void OnRevMessage(IapItem item);
}

public enum IapType {
    e_Normal,
    e_NoAds,
    e_Promotion,
    e_Promotion_NoAds,
    e_Promotion_HalfHint,
    e_Promotion_FreeHint,
    e_Subscription,
    e_Promotion_1,
    e_Promotion_2,
    e_Promotion_3,
    e_Promotion_4,
    e_Promotion_5,
    e_Promotion_6,

    /// <summary>
    /// Values from here on are fixed, leaving a gap after e_Promotion_6 (12). Inserting members
    /// above therefore never moves these four.
    /// </summary>
    e_MaxSale = 50,
    e_MoreItemsSale = 51,
    e_PiggyBank = 99,
    e_LimitSale = 100,

    /// <summary>
    /// Not types of their own: the bounds of the sale-pack range (the promotions and the
    /// subscription) that IapStore filters by purchase state; e_Normal and e_NoAds lie below it.
    /// </summary>
    e_OneScoldChespest = e_Promotion,
    e_PowerMax = e_Promotion_6,
}

/// <summary>
/// Backed by a byte, so the channels occupy the values 0 through 5.
/// </summary>
public enum IapAnalyticsEvent : byte
{
    CustomEvent = 0,
    FacebookEvent,
    AppsflyerEvent,
    AdjustEvent,
    FabricEvent,
    FlurryEvent
}
