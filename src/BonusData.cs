/*
 * Tracks a bonus meter. Word lengths passed to AddWord accumulate toward Progress_MaxNum. Crossing
 * that threshold grants a light, carries the remainder over and advances Times, whose next
 * threshold comes from the configured bonus_time table. Times, progress and threshold are cached
 * in fields and persisted on every set, while the light count is read from and written to
 * UPlayerPrefs directly. AddTempWord predicts a crossing without changing state, and UseBonus
 * spends one light.
 */
using System.Collections.Generic;
using System.Linq;
using BetaLog;
using Newtonsoft.Json;
using UnityEngine;

public class BonusData
{
    public int dataType;
    /// <summary>
    /// Maps the JSON key "data" onto this field.
    /// </summary>
    [JsonProperty("data")]
    public BonusOnlineData bonusonlineData;

    /// <summary>
    /// Threshold used only when no online configuration has been loaded.
    /// </summary>
    private const int Bonus_values = 120;

    private bool Inited;

    public int currentTimeBonusWord;

    //状态缓存
    private int m_bonusprogress_currentNum;
    private int m_progress_MaxNum;

    private int m_times;

    /// <summary>
    /// light 个数
    /// </summary>
    public int BonusLightNum
    {
        get { return UPlayerPrefs.GetInt("BonusLightTimes", 0); }

        set
        {
            // The clamp uses the bonusData held by the data manager, not necessarily this
            // instance, and is skipped when that configuration is missing. For example, with
            // maxLight 3, assigning 5 stores 3.
            if (AppFacade.Instance.GetDataManager().bonusData !=null && AppFacade.Instance.GetDataManager().bonusData.bonusonlineData!=null)
            {
                if (value > AppFacade.Instance.GetDataManager().bonusData.bonusonlineData.maxLight)
                {
                    value = AppFacade.Instance.GetDataManager().bonusData.bonusonlineData.maxLight;
                }   
            }
            UPlayerPrefs.SetInt("BonusLightTimes", value);   
        }
    }

    /// <summary>
    /// 当前bonus进度
    /// </summary>
    public int Bonusprogress_currentNum
    {
        get { return m_bonusprogress_currentNum; }

        set
        {
            m_bonusprogress_currentNum = value;
            UPlayerPrefs.SetInt("BonuscurrentProgress", value);
        }
    }

    /// <summary>
    /// 需要的bonus最大值
    /// </summary>
    public int Progress_MaxNum
    {
        get { return m_progress_MaxNum; }
        set
        {
            m_progress_MaxNum = value;
            UPlayerPrefs.SetInt("BonusMaxProgress", value);
        }
    }

    /// <summary>
    /// 次数
    /// </summary>
    public int Times
    {
        get { return m_times; }
        set
        {
            m_times = value;
            UPlayerPrefs.SetInt("BonusTimes", value);
        }
    }

    /// <summary>
    /// Returns true while the stored lights are still below the maximum, so true means another
    /// light can be earned.
    /// </summary>
    public bool BeLightNumMax()
    {
        if (BonusLightNum < GetMaxLight())
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    public void Init()
    {
        // Loads from storage only once; later calls keep the in-memory values even if storage
        // changed.
        if (Inited)
        {
            return;
        }
        m_times = UPlayerPrefs.GetInt("BonusTimes", 0);
        m_bonusprogress_currentNum = UPlayerPrefs.GetInt("BonuscurrentProgress", 0);
        m_progress_MaxNum = UPlayerPrefs.GetInt("BonusMaxProgress", 0);

        Inited = true;
    }

    public void ReInit()
    {
        if (!Inited)
        {
            Init();
        }
        // Seeds the first threshold from bonus_time[1], so bonusonlineData must be set and contain
        // key 1 or the indexer throws.
        if (Times == 0)
        {
            Times = 1;
            Progress_MaxNum = bonusonlineData.bonus_time[Times];
            BetaLog.Log.InfoFormat("<color=#008000ff>{0}: {1}</color>", "Bonus", Progress_MaxNum);
        }
    }

    /// <summary>
    /// 进入bonus条件
    /// </summary>
    private void AddOneTimes()
    {
        Times++;

        BetaLog.Log.Info("Bonus 次数:" + Times, false, null);

        // Threshold choice: the configured value for the new Times; otherwise 120 when no config
        // is loaded; otherwise the last entry in the dictionary's enumeration order when Times
        // runs past the table.
        if (bonusonlineData != null && bonusonlineData.bonus_time.ContainsKey(Times))
        {
            Progress_MaxNum = bonusonlineData.bonus_time[Times];
        }
        else if (bonusonlineData == null)
        {
            BetaLog.Log.Error("bonus 没有加载到配置", false, null);
            Progress_MaxNum = Bonus_values;
        }
        else
        {
            BetaLog.Log.Info("bonus 使用之外的次数", false, null);
            Progress_MaxNum = bonusonlineData.bonus_time.Last().Value;
        }

        BetaLog.Log.InfoFormat("<color=#008000ff>{0}: 当前所需值：{1}:次数：{2}</color>", "Bonus", Progress_MaxNum, Times);
    }

    /// <summary>
    /// 增加字母值的接口
    /// </summary>
    /// <param name="length">Length.</param>
    public void AddWord(int length)
    {
        // Example: progress 100, max 120, length 25 gives 125 ≥ 120, so one light is added,
        // progress becomes 5 and Times advances. Only one threshold is crossed per call, even if
        // the remainder exceeds the next one. currentTimeBonusWord counts only calls that do not
        // cross.
        if ((Bonusprogress_currentNum + length) >= Progress_MaxNum)
        {
            BonusLightNum = BonusLightNum + 1;

            Bonusprogress_currentNum = (Bonusprogress_currentNum + length) - Progress_MaxNum;
            AddOneTimes();
        }
        else
        {
            Bonusprogress_currentNum += length;
            currentTimeBonusWord++;
        }
    }

    /// <summary>
    /// 尝试获得是否达到bonus效果
    /// </summary>
    /// <param name="length"></param>
    /// <returns></returns>
    public bool AddTempWord(int length,int extraScore = 0)
    {
        // Works on copies, so no stored value changes.
        int tempTimes = Times;
        int tempLightNum = BonusLightNum;
        if ((Bonusprogress_currentNum + length + extraScore) >= Progress_MaxNum)
        {
            tempLightNum ++;
            tempTimes++;
        }
        // True when Times would be exactly one ahead of the lights, with at least one light. For
        // example, Times 1 and lights 0 with a crossing become 2 and 1, which gives true; without
        // a crossing Times stays 1, which gives false.
        if (tempTimes >= 2 && tempLightNum >= 1 && (tempTimes - tempLightNum == 1))
        {
            return true;
        }
        return false;
    }

    public bool UseBonus()
    {
        // Spends a light only when one is available; the return value tells the caller whether it
        // was spent.
        if (BonusLightNum > 0)
        {
            BonusLightNum--;
            return true;
        }
        return false;
    }

    public int GetMaxLight()
    {
        // Reads the data manager's bonusData, which must itself be non-null. The fallback of 3
        // matches the BonusOnlineData default.
        if (AppFacade.Instance.GetDataManager().bonusData.bonusonlineData != null)
        {
            return AppFacade.Instance.GetDataManager().bonusData.bonusonlineData.maxLight;
        }
        else
        {
            return 3;
        }
    }
}

public class BonusOnlineData
{
    /// <summary>
    ///     配置次数和数值对应
    /// </summary>
    /// <value>The bonus_time.</value>
    public Dictionary<int, int> bonus_time { set; get; }

    /// <summary>
    ///     获得的bonus时间与单次字母对应
    /// </summary>
    /// <value>The bonus_length.</value>
    public Dictionary<int, int> bonus_length { set; get; }

    public int maxLight;

    /// <summary>
    /// Empty tables plus maxLight 3 serve as defaults until deserialization fills them.
    /// </summary>
    public BonusOnlineData()
    {
        bonus_time = new Dictionary<int, int>();
        bonus_length = new Dictionary<int, int>();
        maxLight = 3;
    }
}
