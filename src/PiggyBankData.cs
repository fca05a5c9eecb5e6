/*
 * Keeps the piggy bank's state in UPlayerPrefs: the coin balance, level, account levels, purchase
 * and free-claim counters, the offer or offers on display and the claim start time. Initilize
 * loads every field, and each public property writes its new value straight back, so the saved
 * copy follows every change. GetCurrentState sorts the coin balance into a state by comparing it
 * with thresholds passed in by the caller.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Newtonsoft.Json;

/// <summary>
/// 金猪储蓄罐 数据 类
/// </summary>
public class PiggyBankData : IData
{
    public enum State
    {
        Empty,
        Little,
        AboveLimit,
        Full
    }

    /// <summary>
    /// 当前硬币数量
    /// </summary>
    private int m_CurrencyBalance;

    /// <summary>
    /// 当前储蓄罐等级
    /// </summary>
    private int m_Level;

    /// <summary>
    /// 储蓄罐累积购买次数
    /// </summary>
    private int m_PurchaseCount;


    /// <summary>
    /// flower分数
    /// </summary>
    public int FlowerScore { get; set; }

    /// <summary>
    /// 当前储蓄罐在展示的iap信息
    /// </summary>
    private IapItem m_ShowingIap;

    /// <summary>
    /// 当前储蓄罐在展示的多iap数据列表
    /// </summary>
    private List<IapItem> m_ShowingIapList;

    /// <summary>
    /// 是否激活储蓄罐功能
    /// </summary>
    private bool m_IsActive;

    /// <summary>
    /// 钻石数量
    /// </summary>
    public int CreditBalance { get; set; }

    /// <summary>
    /// 账户调整：应该调整到的当前等级
    /// </summary>
    private int m_AccountLevel;

    /// <summary>
    /// 账户展示调整：应该展示的调整后等级，当计算的账户等级大于已经展示的等级时，在待机界面展示到调整后的等级
    /// </summary>
    private int m_AccountAnimationLevel;

    /// <summary>
    /// 免费领取的次数
    /// </summary>
    private int m_FreeClaimTimes;

    /// <summary>
    /// 开始领取的时间
    /// </summary>
    private DateTime m_ClaimTime;

    public void Initilize()
    {
        m_CurrencyBalance = UPlayerPrefs.GetInt("pb_currency");
        m_Level = UPlayerPrefs.GetInt("pb_level", 0);
        // When nothing has been saved, both account levels default to -10.
        m_AccountLevel = UPlayerPrefs.GetInt("pb_accountlevel", -10);
        m_AccountAnimationLevel = UPlayerPrefs.GetInt("pb_accountAnimationlevel", -10);
        m_FreeClaimTimes = UPlayerPrefs.GetInt("pb_c_1", 0);
        m_PurchaseCount = UPlayerPrefs.GetInt("pb_c_3", 0);
        m_IsActive = UPlayerPrefs.GetBool("pb_active", false);
        // A stored offer that fails to parse is logged without being rethrown, so loading goes on
        // with the remaining fields.
        try
        {
            m_ShowingIap = JsonConvert.DeserializeObject<IapItem>(UPlayerPrefs.GetString("pb_s_iap", string.Empty));
            m_ShowingIapList = JsonConvert.DeserializeObject<List<IapItem>>(UPlayerPrefs.GetString("pb_s_iaplist", string.Empty));
        }
        catch (Exception ex)
        {
            BetaLog.Log.Exception(ex);
        }
        if (UPlayerPrefs.HasKey("pb_c_2"))
            m_ClaimTime = System.Convert.ToDateTime(UPlayerPrefs.GetString("pb_c_2", string.Empty), CultureInfo.InvariantCulture);

        // While the "ab_purchase" key exists, the bank is reset through the properties, which also
        // save the values, to a balance of 50 at level 0 and switched off. Deleting the key
        // afterwards makes this reset happen only once.
        if (UPlayerPrefs.HasKey("ab_purchase"))
        {
            CurrencyBalance = 50;
            Level = 0;
            AccountLevel = 0;
            AccountAnimationLevel = -10;
            IsActive = false;

            UPlayerPrefs.DeleteKey("ab_purchase");
        }
    }

    /// <summary>
    /// 硬币值
    /// </summary>
    public int CurrencyBalance
    {
        get { return m_CurrencyBalance; }
        set
        {
            m_CurrencyBalance = value;
            UPlayerPrefs.SetInt("pb_currency", value);
        }
    }

    /// <summary>
    /// 储蓄罐等级
    /// </summary>
    public int Level
    {
        get { return m_Level; }
        set
        {
            m_Level = value;
            UPlayerPrefs.SetInt("pb_level", value);
        }
    }

    /// <summary>
    /// 购买计数
    /// </summary>
    public int PurchaseCount
    {
        get { return m_PurchaseCount; }
        set
        {
            m_PurchaseCount = value;
            UPlayerPrefs.SetInt("pb_c_3", value);
        }
    }

    /// <summary>
    /// 储蓄罐正在展示的Iap信息
    /// </summary>
    public IapItem ShowingIap
    {
        get
        {
            return m_ShowingIap;
        }
        set
        {
            m_ShowingIap = value;
            // A null offer is saved as an empty string, which Initilize reads back as null; the
            // list setter below does the same.
            UPlayerPrefs.SetString("pb_s_iap", m_ShowingIap == null ? string.Empty : JsonConvert.SerializeObject(value));
        }
    }

    /// <summary>
    /// 储蓄罐正在展示的Iap信息列表
    /// </summary>
    public List<IapItem> ShowingIapList
    {
        get
        {
            return m_ShowingIapList;
        }
        set
        {
            m_ShowingIapList = value;
            UPlayerPrefs.SetString("pb_s_iaplist", m_ShowingIapList == null ? string.Empty : JsonConvert.SerializeObject(value));
        }
    }

    /// <summary>
    /// 是否激活储蓄罐功能
    /// </summary>
    public bool IsActive
    {
        get
        {
            return m_IsActive;
        }
        set
        {
            m_IsActive = value;
            UPlayerPrefs.SetBool("pb_active", value);
        }
    }

    /// <summary>
    /// 账户等级，当前的实际应该的等级
    /// </summary>
    public int AccountLevel
    {
        get
        {
            return m_AccountLevel;
        }
        set
        {
            m_AccountLevel = value;
            UPlayerPrefs.SetInt("pb_accountlevel", value);
        }
    }

    /// <summary>
    /// 账户展示等级
    /// </summary>
    public int AccountAnimationLevel
    {
        get
        {
            return m_AccountAnimationLevel;
        }
        set
        {
            m_AccountAnimationLevel = value;
            UPlayerPrefs.SetInt("pb_accountAnimationlevel", value);
        }
    }

    /// <summary>
    /// 免费领取的次数
    /// </summary>
    public int FreeClaimTimes
    {
        get
        {
            return m_FreeClaimTimes;
        }
        set
        {
            m_FreeClaimTimes = value;
            UPlayerPrefs.SetInt("pb_c_1", value);
        }
    }

    /// <summary>
    /// 开始领取的时间
    /// </summary>
    public DateTime ClaimTime
    {
        get
        {
            return m_ClaimTime;
        }
        set
        {
            m_ClaimTime = value;
            UPlayerPrefs.SetString("pb_c_2", value.ToString(CultureInfo.InvariantCulture));
        }
    }


    public State GetCurrentState(int adjustCoins, int full)
    {
        // The checks run in order, and the first match wins. With adjustCoins 100 and full 500: a
        // balance of 0 is Empty, 60 is Little, 300 is AboveLimit, and 500 or more is Full.
        if (CurrencyBalance == 0)
        {
            return State.Empty;
        }
        if (CurrencyBalance < adjustCoins)
        {
            return State.Little;
        }
        if (CurrencyBalance < full)
        {
            return State.AboveLimit;
        }
        return State.Full;
    }
}
