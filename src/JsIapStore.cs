/*
 * Plain data holders for the IAP store config. JsIapStore carries the popup order and the
 * special-offer, limited-offer and piggy-bank settings, and its listStore wraps the list of
 * JsIapItem entries. Every setting is a string, so readers must parse numbers and flags themselves
 * and handle a missing or empty value.
 */
using System.Collections.Generic;
using Spine;

public class JsIapStore
{
    public JsIapStore()
    {
    }
    public string id { get; set; }
    public string iapCampaign { get; set; }
    /// <summary>
    /// 主动弹窗出现优先顺序 StartBuy, DailyOffer, BeginnerOffer, RescueOffer, SpecialOffer,WrongConfirmOffer, SubstainedOffer
    /// </summary>
    public string iapPopupOrder { get; set; }
    public string SpecialOfferPopupMaxTime { get; set; }
    public string SpecialOfferPopupBeginLevel { get; set; }
    public string SpecialOfferPopupDailyLevel { get; set; }
    public string SpecialOfferPopupCompleteLevel { get; set; }
    public string SpecialOfferPopupGapDay { get; set; }
    public string SpecialOfferPopupWrongTime { get; set; }
    /// <summary>
    /// 显示超时后更换特惠时间
    /// </summary>
    public string SpecialOfferChangeAfterDays { get; set; }
    /// <summary>
    /// 显示超时后最大连续显示次数
    /// </summary>
    public string SpecialOfferChangePopupTimes { get; set; }
    public string LimitedOfferExistTime { get; set; } // 限时优惠存在时间(min)
    public string LimitedOfferGapTime { get; set; } // 限时优惠自动失效间隔(h)
    public string DefaultLimitedOffer { get; set; } // 自动限购商品名字(productId)
    
    /// <summary>
    /// 促销口号显示关卡
    /// </summary>
    public string SaleSloganShowLevel { get; set; }

    /// <summary>
    /// 主动弹窗playBasePopup检验商品
    /// </summary>
    public JsIapItemList listStore { get; set; }
    
    /// <summary>
    /// 小猪存储最大次数 
    /// </summary>
    public string PiggyBankMaxCount { get; set; }
    
    /// <summary>
    /// Kept as a string like the other flags, so the code that parses it decides which values it
    /// accepts.
    /// </summary>
    public string IsFold { set; get; }

    public string PiggyBankBeginLevel { set; get; }
}

/// <summary>
/// Wraps the item list so it can be held as one object; listItems stays null until it is assigned.
/// </summary>
public class JsIapItemList
{
    public JsIapItemList()
    {
    }

    public List<JsIapItem> listItems { get; set; }
}
