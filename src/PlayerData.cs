/*
 * Holds the player's persistent settings and progress counters. Each value is mirrored in a
 * private field and written back through UPlayerPrefs whenever its property setter runs. Initilize
 * reads the stored keys into the fields once, supplying defaults for missing keys, so it must run
 * before the plain getters return saved values. A few properties load lazily in their getters
 * instead, using a sentinel field value to mean "not yet read": the life recovery time, the
 * infinite-life start time and duration, and the level reward object and level. The LifeCount
 * setter clamps lives, starts or clears the infinite-life period, and raises LifeCountChange on
 * each accepted change.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using EventUtil;
using Newtonsoft.Json;
using UnityEngine;

public class PlayerData : IData {
    private int m_LifeCount;
    /// <summary>
    /// MinValue marks the recovery time as not yet loaded, so RecoveryLifeStartTime reads it from
    /// storage on first access.
    /// </summary>
    private DateTime m_LatestLifeTime = DateTime.MinValue;
    /// <summary>
    /// MaxValue means both "not loaded" and "no infinite life running", so the getter keeps
    /// retrying storage while the field holds it.
    /// </summary>
    private DateTime m_InfinityLifeStartTime = DateTime.MaxValue;
    /// <summary>
    /// Zero means not loaded; the InfinityLifeDuration getter then reads storage, defaulting to 30
    /// minutes.
    /// </summary>
    private TimeSpan m_InfinityLifeDuration = TimeSpan.Zero;

    private DateTime m_NearLoginTime;
    private DateTime m_ResetDataPerDayTime;
    private int m_CompleteLevelPerDay;
    private int m_LoginDays;
    private int m_PlayerOpenGameTimes;
    private int m_OpenShopTimes;
    private int m_ExtraTarget;
    private bool m_ShowExtraWordVideo;
    private int m_PromoteDialogCloseTimes;
    private int m_TotalExtraAdded;
    private int m_VideoShowTimes;
    private bool m_IsBuy;
    private bool m_IsRemoveAd;
    private bool m_IsSubscription;
    private bool m_IsPopupSpecialOffer;
    private int PlayerLanguage;
    private DateTime m_ResetVideoTime;
    private bool m_LocalNotification;
    private bool m_RateGame;
    private bool m_Downloadbackground;
    private bool m_FbLogined;
    private bool m_FacebookIsClaimCoins;
    private bool mapDailyGuidIsShowed;
    private int m_DailySignClaimCount;
    private DateTime m_LastDailySignClaimDate;
    private string m_IapNetUrl;
    private string m_PlayerPreserve;
    private string m_PlayerWordGroup;
    private bool m_MusicIsOn;
    private bool m_SfxIsOn;
    private bool m_NotificationIsOn;

    /// <summary>
    /// Starts as an empty set so FacebookLogin can add IDs even when no list was ever stored.
    /// </summary>
    private HashSet<string> m_ListFacebookId = new HashSet<string>();

    private LevelRewardData m_LevelRewardData;
    private bool m_LevelRewardDataValid;
    /// <summary>
    /// -2 sits below any value the code stores by default, so the LastLevelRewardLevel getter
    /// treats it as not loaded; Initilize replaces it with the stored value or -1.
    /// </summary>
    private int m_LastLevelRewardLevel = -2;

    private bool m_NormalHintUnlocked;
    private bool m_IsRateClaimCoin;
    private bool m_PickspaceHintUnlocked;
    private bool m_RevealWordHintUnlocked;
    private bool m_SuperHintUnlocked;

    public PlayerData() {
    }

    /// <summary>
    /// Loads the eagerly cached fields from UPlayerPrefs, using the second argument as the default
    /// for keys never written. Until this runs, the simple getters return field initialisers or
    /// type defaults rather than saved values.
    /// </summary>
    public void Initilize() {
        m_CompleteLevelPerDay = UPlayerPrefs.GetInt("player_complete_level_per_day");
        // -1 is the default for a player with no stored login days, which keeps it distinct from a
        // stored 0.
        m_LoginDays = UPlayerPrefs.GetInt("player_login_days", -1);

        m_OpenShopTimes = UPlayerPrefs.GetInt("info_playerOpenShopTimes");
        m_ExtraTarget = UPlayerPrefs.GetInt("extra_target");
        m_PromoteDialogCloseTimes = UPlayerPrefs.GetInt("PromoteDialogCloseTimes");
        m_TotalExtraAdded = UPlayerPrefs.GetInt("total_extra_added");
        m_VideoShowTimes = UPlayerPrefs.GetInt("shop_video_showtimes");
        m_PlayerOpenGameTimes = UPlayerPrefs.GetInt("PlayerOpenGameTimes", 0);

        PlayerLanguage = UPlayerPrefs.GetInt("Player_Languages_info_word", 0);
        // A missing key gives 5 lives, the full count that the LifeCount setter treats specially.
        m_LifeCount = UPlayerPrefs.GetInt("LifeCount", 5);

        m_IsBuy = UPlayerPrefs.GetBool("buy_item", false);
        m_IsRemoveAd = UPlayerPrefs.GetBool("remove_ads", false);
        m_RateGame = UPlayerPrefs.GetBool("rate_game", false);
        m_Downloadbackground = UPlayerPrefs.GetBool("downloadbackground", false);
        m_FbLogined = UPlayerPrefs.GetBool("PlayerFaceBookLogined", false);
        mapDailyGuidIsShowed = UPlayerPrefs.GetBool("PlayerMapDailyGuidIsShowed", false);
        m_IsSubscription = UPlayerPrefs.GetBool("Player_Subscription", false);
        m_IsPopupSpecialOffer = UPlayerPrefs.GetBool("Player_sop", false);

        // Music, sound effects and notifications default to on when never saved, while the other
        // flags here default to off.
        m_MusicIsOn = UPlayerPrefs.GetBool("Music_State", true);
        m_SfxIsOn = UPlayerPrefs.GetBool("Sfx_State", true);
        m_NotificationIsOn = UPlayerPrefs.GetBool("Noti_State", true);
        m_LocalNotification = UPlayerPrefs.GetBool("localnotification_enabled", false);

        m_FacebookIsClaimCoins = UPlayerPrefs.GetBool("FaceBookIsClaim", false);
        m_IsRateClaimCoin = UPlayerPrefs.GetBool("rateGiveCoin", false);

        m_IapNetUrl = UPlayerPrefs.GetString("IapNetUrl", string.Empty);
        m_PlayerPreserve = UPlayerPrefs.GetString("PlayerPreserve", string.Empty);
        m_PlayerWordGroup = UPlayerPrefs.GetString("PlayerWordGroup", "Default");
        // Times are stored as strings; the missing-key default is 1970-01-01 written with the
        // invariant culture, and the same date is passed to Utils.ConvertTime as its fallback.
        m_NearLoginTime = Utils.ConvertTime(UPlayerPrefs.GetString("Info_playernearloginPayTime", new DateTime(1970, 1, 1).ToString(CultureInfo.InvariantCulture)), new DateTime(1970, 1, 1));
        m_ResetVideoTime = Utils.ConvertTime(UPlayerPrefs.GetString("ResetRewardVideoTime", new DateTime(1970, 1, 1).ToString(CultureInfo.InvariantCulture)), new DateTime(1970, 1, 1));
        m_ResetDataPerDayTime = Utils.ConvertTime(UPlayerPrefs.GetString("Player_Reset_PerDay_Time", new DateTime(1970, 1, 1).ToString(CultureInfo.InvariantCulture)), new DateTime(1970, 1, 1));

        m_DailySignClaimCount = UPlayerPrefs.GetInt("PlayerDailySignClaimCount", 0);
        m_LastDailySignClaimDate = Utils.ConvertTime(UPlayerPrefs.GetString("PlayerLastDailySignClaimDate", new DateTime(1970, 1, 1).ToString(CultureInfo.InvariantCulture)),
            new DateTime(1970, 1, 1));

        m_LevelRewardDataValid = UPlayerPrefs.GetBool("LevelRewardDataValid", false);
        // The level reward values are loaded here and also reloaded lazily by their getters if
        // they still hold their sentinels.
        m_LastLevelRewardLevel = UPlayerPrefs.GetInt("LastLevelRewardLevel", -1);
        m_LevelRewardData = Utils.GetUPlayerPrefsObject<LevelRewardData>("LevelRewardData", null);

        // The empty default set is replaced only when the key exists, so a fresh install keeps a
        // usable empty set.
        if (UPlayerPrefs.HasKey("FaceBookIDList")) {
            var json = UPlayerPrefs.GetString("FaceBookIDList", string.Empty);
            m_ListFacebookId = JsonConvert.DeserializeObject<HashSet<string>>(json);
        }

        // These four hint-unlock flags default to false until their setters first store true.
        m_NormalHintUnlocked = UPlayerPrefs.GetBool("noviceguidance_normalhint", false);
        m_PickspaceHintUnlocked = UPlayerPrefs.GetBool("noviceguidance_pickspace", false);
        m_RevealWordHintUnlocked = UPlayerPrefs.GetBool("noviceguidance_revealsword", false);
        m_SuperHintUnlocked = UPlayerPrefs.GetBool("noviceguidance_lighting", false);
    }

    #region PlayerLife
    public int LifeCount {
        set {
            var accepted = true;
            // 999 switches to infinite lives and stamps the start time as now; 5 means full lives
            // and clears the infinite period by storing MaxValue.
            if (value == 999) {
                m_LifeCount = value;
                InfinityLifeStartTime = DateTime.Now;
            } else if (value == 5) {
                m_LifeCount = value;
                InfinityLifeStartTime = DateTime.MaxValue;
            } else if (m_LifeCount <= 5) {
                m_LifeCount = value >= 5 ? 5 : value < 0 ? 0 : value;
            } else {
                accepted = false;
            }
            // Only accepted values are saved and announced through LifeCountChange, so a rejected
            // value leaves storage and listeners untouched.
            if (accepted) {
                UPlayerPrefs.SetInt("LifeCount", m_LifeCount);
                EventDispatcher.TriggerEvent(GlobalEvents.LifeCountChange);
            }
        }
        get { return m_LifeCount; }
    }

    /// <summary>
    /// Read lazily rather than in Initilize. DateTime.Now is passed as ConvertTime's fallback for a
    /// missing stored string.
    /// </summary>
    public DateTime RecoveryLifeStartTime {
        get {
            if (m_LatestLifeTime == DateTime.MinValue)
                m_LatestLifeTime = Utils.ConvertTime(UPlayerPrefs.GetString("LatestLifeTime", string.Empty), DateTime.Now);
            return m_LatestLifeTime;
        }
        set {
            m_LatestLifeTime = value;
            // Written with the current culture's ToString, unlike the invariant format used for
            // the video reset and daily sign times.
            UPlayerPrefs.SetString("LatestLifeTime", m_LatestLifeTime.ToString());
        }
    }

    /// <summary>
    /// Loaded lazily while the field holds MaxValue. Because a stored MaxValue also means no
    /// infinite period, the getter re-reads storage on every access in that state.
    /// </summary>
    public DateTime InfinityLifeStartTime {
        get {
            if (m_InfinityLifeStartTime == DateTime.MaxValue)
                m_InfinityLifeStartTime = Utils.ConvertTime(UPlayerPrefs.GetString("InfinityLifeStartTime", string.Empty), DateTime.MaxValue);
            return m_InfinityLifeStartTime;
        }
        set {
            m_InfinityLifeStartTime = value;
            UPlayerPrefs.SetString("InfinityLifeStartTime", m_InfinityLifeStartTime.ToString());
        }
    }

    public TimeSpan InfinityLifeDuration {
        get {
            // Stored as total minutes, and the cast truncates fractional minutes, so a stored 45.5
            // yields 45 minutes. With no key the default is 30 minutes.
            if (m_InfinityLifeDuration == TimeSpan.Zero)
                m_InfinityLifeDuration = new TimeSpan(0, (int)UPlayerPrefs.GetDouble("InfinityLifeDuration", 30d), 0);
            return m_InfinityLifeDuration;
        }
        set {
            m_InfinityLifeDuration = value;
            UPlayerPrefs.SetDouble("InfinityLifeDuration", value.TotalMinutes);
        }
    }
    #endregion

    public DateTime NearLoginTime
    {
        get { return m_NearLoginTime; }
        set
        {
            // Must run before the field is overwritten so it measures days since the previous
            // login. With the 1970 default it yields a very large gap on the first login.
            LoginDistanceInTwoLogin = (DateTime.Now - m_NearLoginTime).TotalDays;//计算時間距離
            m_NearLoginTime = value;
            UPlayerPrefs.SetString("Info_playernearloginPayTime", value.ToString());
        }
    }

    public DateTime ResetDataPerDayTime
    {
        get { return m_ResetDataPerDayTime; }
        set
        {
            m_ResetDataPerDayTime = value;
            UPlayerPrefs.SetString("Player_Reset_PerDay_Time", value.ToString());
        }
    }

    /// <summary>
    /// Kept only in memory and set only by the NearLoginTime setter, so it stays 0 until that
    /// setter runs in the current instance.
    /// </summary>
    public double LoginDistanceInTwoLogin
    {
        get; set;
    }

    public int CompleteLevelPerDay {
        get { return m_CompleteLevelPerDay; }
        set {
            m_CompleteLevelPerDay = value;
            UPlayerPrefs.SetInt("player_complete_level_per_day", value);
        }
    }

    public int LoginDays {
        get { return m_LoginDays; }
        set {
            m_LoginDays = value;
            UPlayerPrefs.SetInt("player_login_days", value);
        }
    }

    public int PlayerOpenGameTimes
    {
        get { return m_PlayerOpenGameTimes; }
        set
        {
            m_PlayerOpenGameTimes = value;
            UPlayerPrefs.SetInt("PlayerOpenGameTimes", m_PlayerOpenGameTimes);
        }
    }

    public int OpenShopTimes {
        get { return m_OpenShopTimes; }
        set {
            m_OpenShopTimes = value;
            UPlayerPrefs.SetInt("info_playerOpenShopTimes", value);
            // After the new count is saved, each change also re-tags the player through the
            // business behavior data.
            AppFacade.Instance.GetDataManager().BusinessBehaviorData.TaggingPlayer();
        }
    }

    public int ExtraTarget {
        get { return m_ExtraTarget; }
        set {
            m_ExtraTarget = value;
            UPlayerPrefs.SetInt("extra_target", value);
        }
    }

    /// <summary>
    /// Unlike the other flags this one is not persisted, so it is false on every new instance.
    /// </summary>
    public bool ShowExtraWordVideo {
        get { return m_ShowExtraWordVideo; }
        set {
            m_ShowExtraWordVideo = value;
        }
    }

    public int PromoteDialogCloseTimes {
        get { return m_PromoteDialogCloseTimes; }
        set {
            m_PromoteDialogCloseTimes = value;
            UPlayerPrefs.SetInt("PromoteDialogCloseTimes", value);
        }
    }

    public int TotalExtraAdded {
        get { return m_TotalExtraAdded; }
        set {
            m_TotalExtraAdded = value;
            UPlayerPrefs.SetInt("total_extra_added", value);
        }
    }

    public int VideoShowTimes {
        get { return m_VideoShowTimes; }
        set {
            m_VideoShowTimes = value;
            UPlayerPrefs.SetInt("shop_video_showtimes", value);
        }
    }

    public bool IsBuy {
        get { return m_IsBuy; }
        set {
            m_IsBuy = value;
            UPlayerPrefs.SetBool("buy_item", value);
        }
    }

    public bool IsRemoveAd {
        get { return m_IsRemoveAd; }
        set {
            m_IsRemoveAd = value;
            UPlayerPrefs.SetBool("remove_ads", value);
        }
    }

    public bool IsSubscription {
        get { return m_IsSubscription; }
        set {
            m_IsSubscription = value;
            UPlayerPrefs.SetBool("Player_Subscription", value);
        }
    }

    public bool IsPopupSpecialOffer {
        get { return m_IsPopupSpecialOffer; }
        set {
            m_IsPopupSpecialOffer = value;
            UPlayerPrefs.SetBool("Player_sop", value);
        }
    }

    public int Player_Language {
        get { return PlayerLanguage; }
        set {
            PlayerLanguage = value;
            UPlayerPrefs.SetInt("Player_Languages_info_word", value);
        }
    }

    public DateTime ResetVideoTime
    {
        get { return m_ResetVideoTime; }
        set
        {
            m_ResetVideoTime = value;
            UPlayerPrefs.SetString("ResetRewardVideoTime", value.ToString(CultureInfo.InvariantCulture));
        }
    }

    public bool LocalNotification {
        get { return m_LocalNotification; }
        set {
            m_LocalNotification = value;
            UPlayerPrefs.SetBool("localnotification_enabled", value);
        }
    }

    public bool RateGame {
        get { return m_RateGame; }
        set {
            m_RateGame = value;
            UPlayerPrefs.SetBool("rate_game", value);
        }
    }

    public bool Downloadbackground {
        get { return m_Downloadbackground; }
        set {
            m_Downloadbackground = value;
            UPlayerPrefs.SetBool("downloadbackground", value);
        }
    }

    public bool FbLogined {
        get { return m_FbLogined; }
        set {
            m_FbLogined = value;
            UPlayerPrefs.SetBool("PlayerFaceBookLogined", m_FbLogined);
        }
    }

    public HashSet<string> ListFacebookId {
        get { return m_ListFacebookId; }
        set {
            m_ListFacebookId = value;
            UPlayerPrefs.SetString("FaceBookIDList", JsonConvert.SerializeObject(m_ListFacebookId));
        }
    }

    /// <summary>
    /// Ignores an ID that is already present. Otherwise it adds the ID and reassigns the same set
    /// through ListFacebookId, which serialises the whole set back to storage as JSON.
    /// </summary>
    public void FacebookLogin(string facebookId) {
        if (m_ListFacebookId.Contains(facebookId))
            return;
        m_ListFacebookId.Add(facebookId);
        ListFacebookId = m_ListFacebookId;
    }

    public bool FacebookIsClaimCoins {
        get { return m_FacebookIsClaimCoins; }
        set {
            m_FacebookIsClaimCoins = value;
            UPlayerPrefs.SetBool("FaceBookIsClaim", m_FacebookIsClaimCoins);
        }
    }

    public bool MapDailyGuidIsShowed {
        get { return mapDailyGuidIsShowed; }
        set {
            mapDailyGuidIsShowed = value;
            UPlayerPrefs.SetBool("PlayerMapDailyGuidIsShowed", mapDailyGuidIsShowed);
        }
    }

    public int DailySignClaimCount {
        get { return m_DailySignClaimCount; }
        set {
            m_DailySignClaimCount = value;
            UPlayerPrefs.SetInt("PlayerDailySignClaimCount", m_DailySignClaimCount);
        }
    }

    public DateTime LastDailySignClaimDate {
        get { return m_LastDailySignClaimDate; }
        set {
            m_LastDailySignClaimDate = value;
            UPlayerPrefs.SetString("PlayerLastDailySignClaimDate", (m_LastDailySignClaimDate).ToString(CultureInfo.InvariantCulture));
        }
    }

    public string IapNetUrl {
        get { return m_IapNetUrl; }
        set {
            m_IapNetUrl = value;
            UPlayerPrefs.SetString("IapNetUrl", m_IapNetUrl);
        }
    }

    public string PlayerPreserve {
        get { return m_PlayerPreserve; }
        set {
            m_PlayerPreserve = value;
            UPlayerPrefs.SetString("PlayerPreserve", m_PlayerPreserve);
        }
    }

    public string PlayerWordGroup {
        get { return m_PlayerWordGroup; }
        set {
            m_PlayerWordGroup = value;
            UPlayerPrefs.SetString("PlayerWordGroup", m_PlayerWordGroup);
        }
    }

    public bool MusicIsOn {
        get { return m_MusicIsOn; }
        set {
            m_MusicIsOn = value;
            UPlayerPrefs.SetBool("Music_State", m_MusicIsOn);
        }
    }

    public bool SfxIsOn {
        get { return m_SfxIsOn; }
        set {
            m_SfxIsOn = value;
            UPlayerPrefs.SetBool("Sfx_State", m_SfxIsOn);
        }
    }

    public bool NotificationIsOn {
        get { return m_NotificationIsOn; }
        set {
            m_NotificationIsOn = value;
            UPlayerPrefs.SetBool("Noti_State", m_NotificationIsOn);
        }
    }
    /// <summary>
    ///     Gets the player level reward data.
    /// </summary>
    /// <value>
    ///     The player level reward data.
    /// </value>
    public LevelRewardData LevelRewardData {
        // Re-reads storage whenever the cached object is null, so an absent stored object causes a
        // lookup on every access.
        get {
            if (m_LevelRewardData == null)
                m_LevelRewardData = Utils.GetUPlayerPrefsObject<LevelRewardData>("LevelRewardData", null);
            return m_LevelRewardData;
        }
        set {
            m_LevelRewardData = value;
            Utils.SetUPlayerPrefsObject("LevelRewardData", m_LevelRewardData);
        }
    }

    public bool LevelRewardDataValid {
        get { return m_LevelRewardDataValid; }
        set {
            m_LevelRewardDataValid = value;
            UPlayerPrefs.SetBool("LevelRewardDataValid", m_LevelRewardDataValid);
        }
    }

    public int LastLevelRewardLevel {
        get {
            // Reloads only when the field is below -1, such as the -2 initialiser before Initilize
            // runs; a stored -1 is kept without re-reading.
            if (m_LastLevelRewardLevel < -1)
                m_LastLevelRewardLevel = UPlayerPrefs.GetInt("LastLevelRewardLevel", -1);
            return m_LastLevelRewardLevel;
        }
        set {
            m_LastLevelRewardLevel = value;
            UPlayerPrefs.SetInt("LastLevelRewardLevel", m_LastLevelRewardLevel);
        }
    }

    /// <summary>
    ///     初期提示功能第一次解锁标签
    /// </summary>
    public bool NormalHintUnlocked {
        get { return m_NormalHintUnlocked; }
        set {
            m_NormalHintUnlocked = value;
            UPlayerPrefs.SetBool("noviceguidance_normalhint", value);
        }
    }

    /// <summary>
    ///     Border提示功能第一次解锁标签
    /// </summary>
    public bool PickspaceHintUnlocked {
        get { return m_PickspaceHintUnlocked; }
        set {
            m_PickspaceHintUnlocked = value;
            UPlayerPrefs.SetBool("noviceguidance_pickspace", value);
        }
    }

    /// <summary>
    ///     验证单词提示功能第一次解锁标签
    /// </summary>
    public bool RevealWordHintUnlocked {
        get { return m_RevealWordHintUnlocked; }
        set {
            m_RevealWordHintUnlocked = value;
            UPlayerPrefs.SetBool("noviceguidance_revealsword", value);
        }
    }

    /// <summary>
    ///     Super提示功能第一次解锁标签
    /// </summary>
    public bool SuperHintUnlocked {
        get { return m_SuperHintUnlocked; }
        set {
            m_SuperHintUnlocked = value;
            UPlayerPrefs.SetBool("noviceguidance_lighting", value);
        }
    }
    /// <summary>
    /// 是否领取评价奖励
    /// </summary>
    public bool IsRateClaimCoin
    {
        get { return m_IsRateClaimCoin; }
        set
        {
            m_IsRateClaimCoin = value;
            UPlayerPrefs.SetBool("rateGiveCoin", value);
        }
    }
}
