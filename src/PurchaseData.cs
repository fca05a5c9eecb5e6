/*
 * Shop data: the server price list (set after the price-list bundle loads), the products the
 * player has bought (product id -> count, kept in prefs), the promotion pop-up counters, the
 * limited sale state, the bought half-price-hint hours, and the store group ids (GroupId comes
 * from the server; RandId is drawn once per install and sent as the groupid form field).
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Persisted values are read once in Initilize, and each setter writes its value to prefs at once
/// so memory and prefs stay in step. m_PurchasedItems stays null until Initilize runs, so
/// IsPurchaserSucceed, PurchasedItems and AddPurchasedItem need Initilize first.
/// </summary>
public class PurchaseData : IData
{
    /// <summary>
    /// 订阅界面的打开方式
    /// </summary>
    public enum SubscriptionDialogOpenStype
    {
        e_promotion,
        e_activity,
        e_shop
    }

    /// <summary>
    /// Starts as an empty dictionary, so GetIapProduct gives null for every id until the price list
    /// is set.
    /// </summary>
    private Dictionary<string, IapServerPruduct> m_ServerProductList = new Dictionary<string, IapServerPruduct>();
    private Dictionary<string, int> m_PurchasedItems;
    private bool m_ClickShopItem;
    private int m_RandId;
    private int m_PromotePopupTimes;
    private int m_PromotePopupProgress;
    private int m_PromotePopupTimesPerDay;
    private bool m_LimitSaleIsActive;
    private DateTime m_LimitSaleActiveTime;
    private int m_PurchaseHalfHourTimes;
    private int m_PurchaseOneHourTimes;

    public void Initilize()
    {
        m_PurchasedItems = Utils.GetUPlayerPrefsObject<Dictionary<string, int>>(PrefKeys.PurchasedItem, new Dictionary<string, int>());
        m_ClickShopItem = UPlayerPrefs.GetBool(PrefKeys.ClickShopItem, false);
        // The group is drawn only when no value is stored yet; Random.Range with int bounds
        // excludes the upper one, giving 0 to 99. Once stored it is kept across launches, so the
        // player stays in the same group.
        if (!UPlayerPrefs.HasKey(PrefKeys.GroupPurchase))
        {
            UPlayerPrefs.SetInt(PrefKeys.GroupPurchase, UnityEngine.Random.Range(0, 100));
        }
        m_RandId = UPlayerPrefs.GetInt(PrefKeys.GroupPurchase, 0);
        m_PromotePopupTimes = UPlayerPrefs.GetInt(PrefKeys.PromotionPopupTimes, 0);
        m_PromotePopupProgress = UPlayerPrefs.GetInt(PrefKeys.PromotionPopupProgress, 0);
        m_PromotePopupTimesPerDay = UPlayerPrefs.GetInt(PrefKeys.PromotionPopupTimesPerDay, 0);
        m_LimitSaleIsActive = UPlayerPrefs.GetBool(PrefKeys.LimitSaleIsActive, false);
        // When nothing is stored, a fixed early default time is used.
        m_LimitSaleActiveTime = Utils.GetUPlayerPrefsDate(PrefKeys.LimitSaleActiveTime, new DateTime(1970, 1, 1));
        // The two half-price-hint counters are only read from prefs here; this class exposes them
        // without setters.
        m_PurchaseHalfHourTimes = UPlayerPrefs.GetInt(PrefKeys.PurchasedHalfHoursHalfHint, 0);
        m_PurchaseOneHourTimes = UPlayerPrefs.GetInt(PrefKeys.PurchasedOneHoursHalfHint, 0);
        // GroupId is not persisted: it is empty on every launch until the server reply sets it.
        GroupId = string.Empty;
    }

    /// <summary>
    /// 服务器价格列表 (商品id -> 商品)
    /// </summary>
    public Dictionary<string, IapServerPruduct> ServerProductList
    {
        get { return m_ServerProductList; }
        set { m_ServerProductList = value; }
    }

    public IapServerPruduct GetIapProduct(string productId)
    {
        IapServerPruduct product;
        // The null check matters because Dictionary.TryGetValue throws on a null key.
        if (productId != null && m_ServerProductList.TryGetValue(productId, out product))
        {
            return product;
        }
        return null;
    }

    /// <summary>
    /// 该商品是否已经购买过
    /// </summary>
    public bool IsPurchaserSucceed(string productId)
    {
        // ContainsKey also throws on a null key, so null is answered as not bought.
        return productId != null && m_PurchasedItems.ContainsKey(productId);
    }

    /// <summary>
    /// 已购买的商品 (商品id -> 购买次数)
    /// </summary>
    public Dictionary<string, int> PurchasedItems
    {
        get { return m_PurchasedItems; }
    }

    /// <summary>
    /// 记录一次购买
    /// </summary>
    public void AddPurchasedItem(string productId)
    {
        int count;
        // For an id not yet bought TryGetValue leaves count at 0, so the first purchase stores 1,
        // the second 2.
        m_PurchasedItems.TryGetValue(productId, out count);
        m_PurchasedItems[productId] = count + 1;
        // The whole dictionary is written back to prefs on each purchase.
        Utils.SetUPlayerPrefsObject(PrefKeys.PurchasedItem, m_PurchasedItems);
    }

    /// <summary>
    /// 购买是否由点击商店物品发起 (否则是恢复购买)
    /// </summary>
    public bool ClickShopItem
    {
        get { return m_ClickShopItem; }
        set
        {
            m_ClickShopItem = value;
            // Persisted at once, so the flag survives a restart between starting a purchase and
            // its result.
            UPlayerPrefs.SetBool(PrefKeys.ClickShopItem, value);
        }
    }

    /// <summary>
    /// 服务器返回的商店分组
    /// </summary>
    public string GroupId { get; set; }

    /// <summary>
    /// 本地随机分组 (0-99)，请求商业化配置时上传
    /// </summary>
    public int RandId
    {
        get { return m_RandId; }
    }

    public int PromotePopupTimes
    {
        get { return m_PromotePopupTimes; }
        set
        {
            // Any value is accepted and saved as is; this class does not bound or reset the
            // counters.
            m_PromotePopupTimes = value;
            UPlayerPrefs.SetInt(PrefKeys.PromotionPopupTimes, value);
        }
    }

    public int PromotePopupProgress
    {
        get { return m_PromotePopupProgress; }
        set
        {
            m_PromotePopupProgress = value;
            UPlayerPrefs.SetInt(PrefKeys.PromotionPopupProgress, value);
        }
    }

    public int PromotePopupTimesPerDay
    {
        get { return m_PromotePopupTimesPerDay; }
        set
        {
            m_PromotePopupTimesPerDay = value;
            UPlayerPrefs.SetInt(PrefKeys.PromotionPopupTimesPerDay, value);
        }
    }

    public bool LimitSaleIsActive
    {
        get { return m_LimitSaleIsActive; }
        set
        {
            m_LimitSaleIsActive = value;
            UPlayerPrefs.SetBool(PrefKeys.LimitSaleIsActive, value);
        }
    }

    public DateTime LimitSaleActiveTime
    {
        get { return m_LimitSaleActiveTime; }
        set
        {
            m_LimitSaleActiveTime = value;
            Utils.SetUPlayerPrefsDate(PrefKeys.LimitSaleActiveTime, value);
        }
    }

    /// <summary>
    /// 购买的半小时半价提示次数
    /// </summary>
    public int PurchaseHalfHourTimes
    {
        get { return m_PurchaseHalfHourTimes; }
    }

    /// <summary>
    /// 购买的一小时半价提示次数
    /// </summary>
    public int PurchaseOneHourTimes
    {
        get { return m_PurchaseOneHourTimes; }
    }

    /// <summary>
    /// Not persisted; until set it holds e_promotion, the enum's first value.
    /// </summary>
    public SubscriptionDialogOpenStype SubDialogOpenStyle { get; set; }
}
