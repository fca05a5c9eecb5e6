/*
 * Hint data: the stock of the four hints (normal, finger, word, super), their coin prices from the
 * business config, and the half-price time of the normal hint, all kept in prefs. Adding to a stock
 * raises the matching GlobalEvents.Add*HintCount so the hint buttons refresh their labels.
 */
using System;
using EventUtil;

/// <summary>
/// Initilize loads every field from prefs, and each setter writes straight back. Until Initilize
/// runs, counts and costs read 0 and the half-price end is DateTime.MinValue, so no discount
/// applies.
/// </summary>
public class SkillData : IData
{
    private int m_NormalHintRemainCount;
    private int m_FingerHintRemainCount;
    private int m_WordHintRemainCount;
    private int m_SuperHintRemainCount;

    /// <summary>
    /// Costs are read from prefs as int and cast to ushort, so a stored value above 65535 wraps
    /// around; for example, 70000 becomes 4464.
    /// </summary>
    private ushort m_NormalHintCost;
    private ushort m_FingerHintCost;
    private ushort m_WordHintCost;
    private ushort m_SuperHintCost;

    /// <summary>
    /// 普通提示半价的结束时间
    /// </summary>
    private DateTime m_NormalHintHalfTime;
    /// <summary>
    /// This value is only loaded, stored and exposed here. No price in this class depends on it.
    /// </summary>
    private DateTime m_PurchaseHintHalfTime;

    public void Initilize()
    {
        m_NormalHintRemainCount = UPlayerPrefs.GetInt(PrefKeys.NormalHintRemainCount, 0);
        m_FingerHintRemainCount = UPlayerPrefs.GetInt(PrefKeys.FingerHintRemainCount, 0);
        m_WordHintRemainCount = UPlayerPrefs.GetInt(PrefKeys.WordHintRemainCount, 0);
        m_SuperHintRemainCount = UPlayerPrefs.GetInt(PrefKeys.SuperHintRemainCount, 0);

        m_NormalHintCost = (ushort)UPlayerPrefs.GetInt(PrefKeys.NormalHint_Cost, 0);
        m_FingerHintCost = (ushort)UPlayerPrefs.GetInt(PrefKeys.FingerHint_Cost, 0);
        m_WordHintCost = (ushort)UPlayerPrefs.GetInt(PrefKeys.WordHint_Cost, 0);
        m_SuperHintCost = (ushort)UPlayerPrefs.GetInt(PrefKeys.SuperHint_Cost, 0);

        // A missing key falls back to a past end time, so the normal hint is full price until
        // AddNormalHintHalfTime extends it.
        m_NormalHintHalfTime = Utils.GetUPlayerPrefsDate(PrefKeys.Normal_Hint_Half_Time, new DateTime(1970, 1, 1));
        m_PurchaseHintHalfTime = Utils.GetUPlayerPrefsDate(PrefKeys.PurchaseHintHalfTime, new DateTime(1970, 1, 1));
    }

    #region 提示数量
    public int NormalHintRemainCount
    {
        get { return m_NormalHintRemainCount; }
        set
        {
            m_NormalHintRemainCount = value;
            UPlayerPrefs.SetInt(PrefKeys.NormalHintRemainCount, value);
        }
    }

    public int FingerHintRemainCount
    {
        get { return m_FingerHintRemainCount; }
        set
        {
            m_FingerHintRemainCount = value;
            UPlayerPrefs.SetInt(PrefKeys.FingerHintRemainCount, value);
        }
    }

    public int WordHintRemainCount
    {
        get { return m_WordHintRemainCount; }
        set
        {
            m_WordHintRemainCount = value;
            UPlayerPrefs.SetInt(PrefKeys.WordHintRemainCount, value);
        }
    }

    public int SuperHintRemainCount
    {
        get { return m_SuperHintRemainCount; }
        set
        {
            m_SuperHintRemainCount = value;
            UPlayerPrefs.SetInt(PrefKeys.SuperHintRemainCount, value);
        }
    }

    public void AddNormalHintCount(int count)
    {
        // The add goes through the property, so the new count is saved before the event fires, and
        // listeners see the updated value. A negative count lowers the stock and still raises the
        // event.
        NormalHintRemainCount += count;
        EventDispatcher.TriggerEvent(GlobalEvents.AddNormalHintCount);
    }

    public void AddFingerHintCount(int count)
    {
        FingerHintRemainCount += count;
        EventDispatcher.TriggerEvent(GlobalEvents.AddFingerHintCount);
    }

    public void AddWordHintCount(int count)
    {
        WordHintRemainCount += count;
        EventDispatcher.TriggerEvent(GlobalEvents.AddWordHintCount);
    }

    public void AddSuperHintCount(int count)
    {
        SuperHintRemainCount += count;
        EventDispatcher.TriggerEvent(GlobalEvents.AddSuperHintCount);
    }
    #endregion

    #region 提示价格
    /// <summary>
    /// 普通提示价格，半价时间内减半
    /// </summary>
    public ushort NormalHintCost
    {
        get
        {
            // The check compares against the local clock each time it is read, so the price goes
            // back to full as soon as the end time passes, without any refresh.
            if (DateTime.Now < m_NormalHintHalfTime)
            {
                // Integer division rounds down: a cost of 15 becomes 7, and a cost of 1 becomes 0.
                return (ushort)(m_NormalHintCost / 2);
            }
            return m_NormalHintCost;
        }
    }

    public ushort FingerHintCost
    {
        get { return m_FingerHintCost; }
    }

    public ushort WordHintCost
    {
        get { return m_WordHintCost; }
    }

    public ushort SuperHintCost
    {
        get { return m_SuperHintCost; }
    }

    /// <summary>
    /// 用商业化配置设置提示价格
    /// </summary>
    public void SetHintPrice(ConfigHint hint)
    {
        m_NormalHintCost = hint.CoinsNormalHint1;
        m_FingerHintCost = hint.CoinsFingerHint2;
        m_WordHintCost = hint.CoinsWordHint3;
        m_SuperHintCost = hint.CoinsSuperHint4;
        // The prices are saved so that after a restart Initilize uses the last config prices until
        // a new config sets them again.
        UPlayerPrefs.SetInt(PrefKeys.NormalHint_Cost, m_NormalHintCost);
        UPlayerPrefs.SetInt(PrefKeys.FingerHint_Cost, m_FingerHintCost);
        UPlayerPrefs.SetInt(PrefKeys.WordHint_Cost, m_WordHintCost);
        UPlayerPrefs.SetInt(PrefKeys.SuperHint_Cost, m_SuperHintCost);
    }
    #endregion

    #region 半价提示
    /// <summary>
    /// 上次发放购买的半价时间的时间
    /// </summary>
    public DateTime PurchaseHintHalfTime
    {
        get { return m_PurchaseHintHalfTime; }
        set
        {
            m_PurchaseHintHalfTime = value;
            Utils.SetUPlayerPrefsDate(PrefKeys.PurchaseHintHalfTime, value);
        }
    }

    /// <summary>
    /// 普通提示半价一段时间，接在还没结束的半价时间之后
    /// </summary>
    public void AddNormalHintHalfTime(int hours, int minutes)
    {
        // While a half-price period is still running, the new time is added to its end; otherwise
        // it starts from now. Example: if 30 minutes remain and 2 hours are added, the discount
        // ends 2h30m from now. If the period expired earlier, it ends 2 hours from now.
        DateTime start = DateTime.Now > m_NormalHintHalfTime ? DateTime.Now : m_NormalHintHalfTime;
        m_NormalHintHalfTime = start.Add(new TimeSpan(hours, minutes, 0));
        Utils.SetUPlayerPrefsDate(PrefKeys.Normal_Hint_Half_Time, m_NormalHintHalfTime);
    }
    #endregion
}
