/*
 * Tracks the install time, login days and a few usage counters for the player, all kept in
 * UPlayerPrefs. The constructor stamps the install time only once, loads the saved list of login
 * days and records today's login, so each new instance updates the streak of consecutive login
 * days.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using UnityEngine;


public class LocalInfo
{
    private List<string> loginday = new List<string>();

    public LocalInfo()
    {
        if (!UPlayerPrefs.HasKey("InstallTime"))
        {
            UPlayerPrefs.SetString("InstallTime", DateTime.Now.ToString());
        }
        loginday = JsonConvert.DeserializeObject<List<string>>(UPlayerPrefs.GetString("PlayerLoginDay", string.Empty));
        if (loginday == null)
        {
            loginday = new List<string>();
        }
        PlayerLogin();
    }
    
    public System.DateTime InstallDateTime
    {
        get
        {
            if (UPlayerPrefs.HasKey("InstallTime"))
            {
                return DateTime.Parse(UPlayerPrefs.GetString("InstallTime", string.Empty));
            }
            else
            {
                // If the key is missing it is written first, so the parse always has a stored
                // value to read.
                UPlayerPrefs.SetString("InstallTime",DateTime.Now.ToString());
                return DateTime.Parse(UPlayerPrefs.GetString("InstallTime", string.Empty));
            }
        }
    }

    public void PlayerLogin()
    {
        // Days are compared as DateTime.ToString strings of midnight dates. When the last recorded
        // day is not today, the streak grows by 1 if that day was yesterday and otherwise restarts
        // at 1. This runs before today is appended, so Last still holds the previous login.
        string today = DateTime.Today.ToString();
        int continueDay = UPlayerPrefs.GetInt("PlayerContinueLoginDays", 1);
        if (loginday != null && loginday.Count > 0 && loginday.Last() != today)
        {
            UPlayerPrefs.SetInt("PlayerContinueLoginDays", loginday.Last() == DateTime.Today.AddDays(-1).ToString() ? continueDay + 1 : 1);
        }
        if (loginday != null && !loginday.Contains(today))
        {
            loginday.Add(today);
            SaveLoginDay();
        }
    }

    public int GetContinueLoginDays()
    {
        return UPlayerPrefs.GetInt("PlayerContinueLoginDays", 1);
    }

    public int GetTotalLoginDays()
    {
        if (loginday != null) return loginday.Count;
        return 1;
    }

    private void SaveLoginDay()
    {
        UPlayerPrefs.SetString("PlayerLoginDay",JsonConvert.SerializeObject(loginday));
    }

    public int GetinstallDays()
    {
        // Counts whole days since install and drops the remainder: 47 hours gives 1.
        return (int)DateTime.Now.Subtract(InstallDateTime).TotalDays;
    }

    /// <summary>
    /// 每次交换字母使用一次
    /// </summary>
    public void HintUse()
    {
        int anyhint = UPlayerPrefs.GetInt("AnyHintUse",0);
        UPlayerPrefs.SetInt("AnyHintUse",anyhint+1);
    }

    public int GetTotalHintUse()
    {
        return UPlayerPrefs.GetInt("AnyHintUse",0);
    }

    /// <summary>
    /// 玩家通过了关卡
    /// </summary>
    public void PlayerPassLevel()
    {
        int day = GetinstallDays();
        // Only install days 1 through 5 are counted, each under its own key ending in the day
        // number. Levels passed during the first 24 hours (day 0) or after day 5 are not recorded.
        if (day >= 1 && day <= 5)
        {
            int passlevel = UPlayerPrefs.GetInt("PlayerPassLevel15Days"+day, 0);
            UPlayerPrefs.SetInt("PlayerPassLevel15Days" + day, passlevel + 1);
        }
    }
    
    public int GetDayPlayerPassLevel(int installDay)
    {
        return UPlayerPrefs.GetInt("PlayerPassLevel15Days"+installDay, 0);
    }

}
