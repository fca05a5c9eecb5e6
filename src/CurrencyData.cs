/*
 * Keeps the player's coin balance, loading it from prefs (200 for a new player) and saving,
 * flushing and reporting it on every change. Credit and debit both go through SetBalance and then
 * notify OnBalanceChanged.
 */
using System;
using UnityEngine;

[RawData("CurrencyData")]
public class CurrencyData : IData
{
    /// <summary>
    /// 钱的变化
    /// </summary>
    public Action<Int32> OnBalanceChanged;

    /// <summary>
    /// 当前持有的钱
    /// </summary>
    private Int32 m_CurrentBalance;

    public void Initilize()
    {
        m_CurrentBalance = UPlayerPrefs.GetInt("coins", 200);
    }

    /// <summary>
    /// 玩家当前持有的钱
    /// </summary>
    public Int32 CurrentBalance
    {
        get
        {
            return m_CurrentBalance;
        }
    }



    /// <summary>
    /// 设置玩家的钱
    /// </summary>
    /// <param name="value"></param>
    public void SetBalance(Int32 value)
    {
        m_CurrentBalance = value;
        UPlayerPrefs.SetInt("coins", value);
        UPlayerPrefs.Save();
        ReportDataManager.ShopRemainCoins(m_CurrentBalance);
    }

    /// <summary>
    /// 添加钱
    /// </summary>
    /// <param name="value"></param>
    public void CreditBalance(Int32 value)
    {
        SetBalance(m_CurrentBalance + value);
        // The handler receives the amount added, not the new balance.
        if(OnBalanceChanged != null)
            OnBalanceChanged(value);
    }

    /// <summary>
    /// 扣除钱
    /// </summary>
    /// <param name="value"></param>
    /// <returns></returns>
    public Boolean DebitBalance(Int32 value)
    {
        // An insufficient balance returns false and changes nothing; on success the handler gets
        // the same positive amount as a credit, so it cannot tell the two apart by sign.
        if (m_CurrentBalance < value)
        {
            return false;
        }
        SetBalance(m_CurrentBalance - value);
        if (OnBalanceChanged != null)
            OnBalanceChanged(value);
        return true;
    }

}
