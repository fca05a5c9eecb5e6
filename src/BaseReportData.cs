/*
 * Builds string maps of player reporting values through one lazily created shared instance. A
 * handler table, filled on the first lookup, maps each ReportType to a getter that reads the live
 * value from AppFacade's data manager at call time. Types without a handler yield the placeholder,
 * and output keys are the enum names.
 */
using System.Collections.Generic;

public class BaseReportData
{
    public static BaseReportData Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new BaseReportData();
            }
            return instance;
        }
    }

    private static BaseReportData instance = null;

    private delegate string ReportHandler();

    private bool hasInit = false;
    /// <summary>
    /// Returned for any ReportType that has no handler.
    /// </summary>
    private string defaultString = "NullValue";
    private Dictionary<ReportType, ReportHandler> dataReportHandlers = new Dictionary<ReportType, ReportHandler>();

    public BaseReportData() { }

    private void Init()
    {
        if (dataReportHandlers == null)
        {
            dataReportHandlers = new Dictionary<ReportType, ReportHandler>();
        }

        // Dictionary.Add throws on a repeated key, so Init must run only once per instance.
        dataReportHandlers.Add(ReportType.abslevel, this.GetAbsLevel);
        dataReportHandlers.Add(ReportType.Installdays, this.GetDayNumber);
        dataReportHandlers.Add(ReportType.maxpay, this.GetMaxPay);
        dataReportHandlers.Add(ReportType.playerTag, GetPlayerTag);
    }

    private string GetData(ReportType type)
    {
        if (!hasInit)
        {
            // The flag is set before Init runs, so Init is never re-entered on later calls, even
            // if it throws.
            hasInit = true;
            Init();
        }

        if (dataReportHandlers.ContainsKey(type))
        {
            // The getter runs on every request, so repeated calls can return different values as
            // game state changes.
            return dataReportHandlers[type]();
        }
        else
        {
            return defaultString;
        }
    }

    public Dictionary<string, string> GetreportDictionary(params ReportType[] args)
    {
        Dictionary<string, string> items = new Dictionary<string, string>();
        foreach (var item in args)
        {
            // A ReportType passed twice throws on Add. For example, args (abslevel, playerTag)
            // gives {"abslevel": level, "playerTag": tag}.
            items.Add(item.ToString(), GetData(item));
        }
        return items;
    }

    public Dictionary<string, string> GetreportDictionary(Dictionary<string, string> para, params ReportType[] args)
    {
        Dictionary<string, string> items = new Dictionary<string, string>();
        foreach (var item in args)
        {
            items.Add(item.ToString(), GetData(item));
        }
        // Caller entries go in after the requested types. A para key that equals a requested enum
        // name, such as "maxpay", throws on Add.
        foreach (var item in para.Keys)
        {
            items.Add(item, para[item]);
        }
        return items;
    }

    #region 上报数据需求

    /// <summary>
    /// 玩家当前关卡
    /// </summary>
    /// <returns>The level.</returns>
    public string GetAbsLevel()
    {
        return AppFacade.Instance.GetDataManager().LevelData.unlockAbsLevel.ToString();
    }

    /// <summary>
    /// 距离第一次启动时间隔了多长天数
    /// </summary>
    /// <returns>The day number.</returns>
    public string GetDayNumber()
    {
        return AppFacade.Instance.GetDataManager().localInfo.GetinstallDays().ToString();
    }

    /// <summary>
    /// 最大氪金值
    /// </summary>
    /// <returns>The pay.</returns>
    public string GetMaxPay()
    {
        return AppFacade.Instance.GetDataManager().BusinessBehaviorData.PlayerCostAllMoneyNums.ToString();
    }

    /// <summary>
    /// 玩家身份标记
    /// </summary>
    /// <returns>The player tag.</returns>
    public string GetPlayerTag()
    {
        return AppFacade.Instance.GetDataManager().BusinessBehaviorData.PlayerTag;
    }

    #endregion
}
