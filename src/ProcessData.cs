/*
 * Holds in-memory session state shared across the game (flags, counters, status strings and
 * activity objects); the class writes none of it to storage, so the values last only as long as
 * the instance.
 */
using System.Collections.Generic;

public class ProcessData {
    public bool IntoMapShowDailyPanel;
    public bool PlayerHasTag;
    public int ActivityGifts;
    public bool ABBundleInitFinished;
    public bool BonusToastShowOnce;
    public bool Show13UserGuid;
    public bool ComboIconShow;
    public bool LevelIconShow;
    public bool CoinIconShow;
    public bool ButterflyIconShow;
    public bool DoFbLoginDialogShowQueueFinish;
    public bool FirstLoadLoginScene;
    public int LevelTemp;
    /// <summary>
    /// -1 is the value Initilize restores, which sets it apart from a counted 0.
    /// </summary>
    public int dailyGetStar = -1;
    public bool TimeServerReachAble;
    public bool GetMainConfig;
    public bool GetActivityConfig;
    public bool playerTouchNoti;
    public bool userActive;
    public List<object> ActivitysObjects = new List<object>();
    public string AutoShowActivitysDialogIDs = string.Empty;
    public string ABLoadProgress = "OK";
    public string rankUploadInfo = string.Empty;
    public string BuyiapCostMax_Login = string.Empty;
    public string BuyiapCostMax = string.Empty;
    public string wordLibBundleState = string.Empty;
    public string appsflyerconfig = string.Empty;
    public string wordUpdateState = string.Empty;
    public string NotifiTimes = string.Empty;

    /// <summary>
    /// Resets only dailyGetStar to -1; every other field keeps its current value.
    /// </summary>
    public void Initilize() {
        dailyGetStar = -1;
    }
}
