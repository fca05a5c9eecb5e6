/*
 * Keeps rewarded-video counters in UPlayerPrefs so they survive restarts: a cycle-wide view count,
 * per-location counts, the time of the last reset and a wrong-word close count. Init must run
 * first to load them; AddVideoShowTimes records each view, and CheckToResetShowTimes clears the
 * cycle counts once the cycle length has passed.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class AdData
{
    private readonly string PrefKey_ShowTimesDic = "ad_show_times_dic";
    private readonly string PrefKey_VideoShowTimes = "ad_video_show_times";
    private readonly string PrefKey_LastResetDatetime = "ad_last_reset_date";
    private readonly string PrefKey_WrongWord_RewardVideoDlg_CloseTimes = "ad_wrongword_dlg_closetimes";
    private readonly string PrefKey_LackCoin_RewardVideoDlg_CloseTimes = "ad_wrongword_dlg_closetimes";

    Dictionary<string, int> _showTimesDic;
    int _videoShowTimes;
    /// <summary>
    /// On first run this defaults to the current time and is saved, so the first cycle begins at
    /// the first Init and survives restarts.
    /// </summary>
    DateTime _lastResetDate;

    int _wrongWordVideoCloseTimesOneDay;

    public void Init()
    {
        _showTimesDic = Utils.GetUPlayerPrefsObject<Dictionary<string, int>>(PrefKey_ShowTimesDic, new Dictionary<string, int>());
        _videoShowTimes = UPlayerPrefs.GetInt(PrefKey_VideoShowTimes, 0);
        _lastResetDate = Utils.GetUPlayerPrefsDate(PrefKey_LastResetDatetime, DateTime.Now);
        if (!UPlayerPrefs.HasKey(PrefKey_LastResetDatetime))
        {
            Utils.SetUPlayerPrefsDate(PrefKey_LastResetDatetime, _lastResetDate);
        }
        _wrongWordVideoCloseTimesOneDay = UPlayerPrefs.GetInt( PrefKey_WrongWord_RewardVideoDlg_CloseTimes, 0);
    }
    
    /// <summary>
    /// Each view writes both counters back to prefs at once.
    /// </summary>
    public void AddVideoShowTimes(string location)
    {
        _videoShowTimes++;
            
        if (_showTimesDic.ContainsKey(location))
        {
            _showTimesDic[location]++;
        }
        else
        {
            _showTimesDic.Add(location, 1);
        }
        
        UPlayerPrefs.SetInt(PrefKey_VideoShowTimes, _videoShowTimes);
        Utils.SetUPlayerPrefsObject(PrefKey_ShowTimesDic, _showTimesDic);
    }
    
    public void CheckToResetShowTimes(int videoCycleHours)
    {
        // Strictly greater: with a 24-hour cycle, exactly 24.0 hours elapsed does not reset but
        // 24.1 does.
        if (DateTime.Now.Subtract(_lastResetDate).TotalHours > videoCycleHours)
        {
            _lastResetDate = DateTime.Now;
            _videoShowTimes = 0;
            _showTimesDic.Clear();

            Utils.SetUPlayerPrefsDate(PrefKey_LastResetDatetime, _lastResetDate);
            UPlayerPrefs.SetInt(PrefKey_VideoShowTimes, _videoShowTimes);
            Utils.SetUPlayerPrefsObject(PrefKey_ShowTimesDic, _showTimesDic);
            
            // Set through the property so that the zero is also saved to prefs.
            WrongWordVideoCloseTimesOneDay = 0;
        }
    }
    
    public int GetShowTimes(string location) 
    {
        if (_showTimesDic.ContainsKey(location))
        {
            return _showTimesDic[location];
        }
        return 0;
    }

    public int VideoShowTimes
    {
        get { return _videoShowTimes; }
    }
    
    /// <summary>
    /// Kept only in memory; it is not saved to prefs and starts at zero.
    /// </summary>
    public int WrongWordVideoShowTimesOneLevel { get; set; }

    /// <summary>
    /// Wrong answers since the level start, the last right answer or the last hint; memory only.
    /// </summary>
    public int WrongTimesOneLevel { get; set; }
        
    public int WrongWordVideoCloseTimesOneDay
    {
        get { return _wrongWordVideoCloseTimesOneDay; }
        set
        {
            _wrongWordVideoCloseTimesOneDay = value;
            UPlayerPrefs.SetInt(PrefKey_WrongWord_RewardVideoDlg_CloseTimes, value);
        }
    }

}
