/*
 * Holds a player's monetization profile: country code, config version, per-product click counts,
 * total payment, last purchase and payment interval. Each value is written to UPlayerPrefs when
 * its setter runs, and all of them are reloaded in Initilize. Its main job is assigning a player
 * tag such as campaign, lowcampaign, highiap, superhighiap or user_free. Paying players are placed
 * by configured spending ranges; non-paying players by channel group lists, AppsFlyer conversion
 * data, click counts and online conditions. Initilize must run before any tagging, since it fills
 * the condition maps the non-paying path consults, and every tag change passes through
 * SetPlayerTag, which can refuse it.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using System.Globalization;

[RawData("BusinessBehaviorData")]
public class BusinessBehaviorData : IData
{
    /// <summary>
    /// 业务配置
    /// </summary>
    private BusinessData m_BusinessData;

    /// <summary>
    /// 国家代码
    /// </summary>
    private string m_CountryCode;

    /// <summary>
    /// 配置版本ID
    /// </summary>
    public int m_VersionId;

    /// <summary>
    /// 存储着每种物品被点击的次数
    /// </summary>
    private Dictionary<string, int> playerClickItems;

    /// <summary>
    /// 被点击物品的总共次数
    /// </summary>
    private int playerClickItemTimes;

    /// <summary>
    /// 付费的总体金钱大小
    /// </summary>
    private float payMoneyCount;

    /// <summary>
    /// 之前付费的时间，用于计算付费之间的时间间隔
    /// </summary>
    private DateTime m_PreviousPayMoneyTime;
    /// <summary>
    /// 两次付费的时间间隔
    /// </summary>
    private int playerDistanceInTwoPay;

    /// <summary>
    /// 测试标签使用
    /// </summary>
    public bool UseConsole;

    /// <summary>
    /// 初次标签
    /// </summary>
    private string m_FirstTag;

    /// <summary>
    /// 提示视频免费提示类型，默认1表示普通，2表示特殊指向提示,3表示大字体提示
    /// </summary>
    private int m_HintDouble;

    public RequestState RequestTextState;

    public RequestState RequestUrlState;

    /// <summary>
    /// Cache of business URLs keyed by user level; it starts empty each session and is filled only
    /// by SetBussinessUrl, while GetBussinessUrl falls back to stored prefs on a miss.
    /// </summary>
    Dictionary<string, String> m_ListBusinessUrl = new Dictionary<string, string>();

    private string _theLastPayProductID = string.Empty;

    private string playTag = "campaign";


    /// <summary>
    /// Maps a tag held before a tagging pass to a getter for its online condition; when that
    /// condition is met, a non-paying lowcampaign or campaign player becomes user_free.
    /// </summary>
    private Dictionary<string, GetConditionHandler> conditionMap = new Dictionary<string, GetConditionHandler>();
    /// <summary>
    /// Same shape for highiap and superhighiap, whose met condition moves the player to campaign;
    /// its keys never overlap conditionMap's, so at most one of the two maps applies in a pass.
    /// </summary>
    private Dictionary<string, GetConditionHandler> xiapToCampaign = new Dictionary<string, GetConditionHandler>();

    public delegate string GetConditionHandler();


    /// <summary>
    /// Loads every persisted value and builds the condition maps; tagging before this call would
    /// find both maps empty and skip the online conditions.
    /// </summary>
    public void Initilize()
    {
        //初始化数据
        payMoneyCount = UPlayerPrefs.GetFloat("Player_PayMoneyCount", 0);
        playTag = UPlayerPrefs.GetString("Player_PlayerTag", "campaign");
        m_FirstTag = UPlayerPrefs.GetString("PlayerFirstTag", "campaign");
        _theLastPayProductID = UPlayerPrefs.GetString("Player_theLastPayProductID", string.Empty);
        m_CountryCode = UPlayerPrefs.GetString("CountryCode", "CountryCode");
        // If deserialization yields null, the PlayerClickItems getter substitutes an empty
        // dictionary on first access.
        playerClickItems = Utils.DeserializeObjec<Dictionary<string,int>>(UPlayerPrefs.GetString("Player_ClickAllItems", string.Empty));
        m_HintDouble = UPlayerPrefs.GetInt("PlayerHintDouble", 1);
        if (UPlayerPrefs.HasKey("PlayerTheLastPayTime"))
        {
            m_PreviousPayMoneyTime = Utils.ConvertTime(UPlayerPrefs.GetString("PlayerTheLastPayTime", string.Empty), DateTime.Now);
        }
        else
        {
            // Assigning through the property also stores the current time, so the first later
            // payment measures its interval from this first launch.
            PreviousPayMoneyTime = DateTime.Now;
        }
        playerDistanceInTwoPay = UPlayerPrefs.GetInt("playerDistanceInTwoPay", 0);

        // Clearing first lets Initilize run again without Dictionary.Add throwing on duplicate
        // keys.
        conditionMap.Clear();
        conditionMap.Add(PlayerTagEnum.lowcampaign.ToString(), GetLowcampaignCondition);    //lowcampaign->user_free
        conditionMap.Add(PlayerTagEnum.campaign.ToString(),GetCampaignCondition);           //campaign->user_free

        xiapToCampaign.Clear();
        xiapToCampaign.Add(PlayerTagEnum.highiap.ToString(), GetHighiapCondition);             //highiap->campaign
        xiapToCampaign.Add(PlayerTagEnum.superhighiap.ToString(), GetSuperHightiapCondition);  //superhighiap->campaign

        m_VersionId = UPlayerPrefs.GetInt("BusinessConfigVersion", 0);

        // 控制台锁定的TAG
        if (UPlayerPrefs.HasKey("PlayerTagConfirm"))
        {
            // A console-confirmed tag overrides the stored one, and UseConsole makes SetPlayerTag
            // ignore every automatic change afterwards.
            playTag = UPlayerPrefs.GetString("PlayerTagConfirm", playTag);
            UseConsole = true;
        }
    }

    /// <summary>
    /// 业务配置
    /// </summary>
    public BusinessData BusinessData
    {
        get
        {
            // Created on first access so callers never receive null before a server config is
            // assigned.
            if (m_BusinessData == null)
            {
                m_BusinessData = new BusinessData();
            }
            return m_BusinessData;
        }
        set
        {
            m_BusinessData = value;
        }
    }

    /// <summary>
    /// 国家代码
    /// </summary>
    public string CountryCode
    {
        get
        {
            return m_CountryCode;
        }
        set
        {
            m_CountryCode = value;
            // Null or empty becomes "unknown" before saving; a country never stored reads as
            // "CountryCode" after Initilize.
            if (string.IsNullOrEmpty(m_CountryCode))
            {
                m_CountryCode = "unknown";
            }
            UPlayerPrefs.SetString("CountryCode", m_CountryCode);
        }
    }
    /// <summary>
    /// 配置版本ID
    /// </summary>
    public int VersionId
    {
        get
        {
            return m_VersionId;
        }
        set
        {
            m_VersionId = value;
            UPlayerPrefs.SetInt("BusinessConfigVersion", value);
        }
    }



    public Dictionary<string, string> ListBusinessUrl
    {
        get
        {
            return m_ListBusinessUrl;
        }
    }

    public void SetBussinessUrl(string userLevel, string url)
    {
        // Stores the URL under "SuperNetUrl_<userLevel>", e.g. level "2" gives key
        // "SuperNetUrl_2", then reads it back and caches it, replacing any entry for that level.
        string key = string.Format("{0}_{1}", "SuperNetUrl", userLevel);
        UPlayerPrefs.SetString(key, url);
        url = UPlayerPrefs.GetString(key, string.Empty);
        if (m_ListBusinessUrl.ContainsKey(userLevel))
        {
            m_ListBusinessUrl[userLevel] = url;
            return;
        }
        m_ListBusinessUrl.Add(userLevel, url);
    }

    public string GetBussinessUrl(string userLevel)
    {
        if (m_ListBusinessUrl.ContainsKey(userLevel))
        {
            return m_ListBusinessUrl[userLevel];
        }
        else
        {
            // A cache miss falls back to prefs, so URLs saved in earlier sessions are still found;
            // an unknown level gives an empty string.
            return UPlayerPrefs.GetString(string.Format("{0}_{1}", "SuperNetUrl", userLevel), string.Empty);
        }
    }

    #region app标签设置

    /// <summary>
    /// Each of these four getters returns one online condition string from tagData, or empty when
    /// no tag config is loaded; an empty condition never passes CheckUserIsUserFreeTag.
    /// </summary>
    public string GetLowcampaignCondition()
    {
        if (AppFacade.Instance.GetDataManager().tagData.data!=null)
        {
            return AppFacade.Instance.GetDataManager().tagData.data.LowcampaignToFreeCondition;
        }
        return string.Empty;
    }

    public string GetCampaignCondition()
    {
        if (AppFacade.Instance.GetDataManager().tagData.data!=null)
        {
            return AppFacade.Instance.GetDataManager().tagData.data.CampaignToFreeCondition;
        }
        return string.Empty;
    }

    public string GetHighiapCondition()
    {
        if (AppFacade.Instance.GetDataManager().tagData.data != null)
        {
            return AppFacade.Instance.GetDataManager().tagData.data.HighiapToCampaign;
        }
        return string.Empty;
    }

    public string GetSuperHightiapCondition()
    {
        if (AppFacade.Instance.GetDataManager().tagData.data != null)
        {
            return AppFacade.Instance.GetDataManager().tagData.data.SuperhighiapToCampaign;
        }
        return string.Empty;
    }

    //点击物品的次数总和
    public int PlayerClickItemTimes
    {
        get
        {
            // Recomputed on each access by summing the per-product counts, e.g. {"a":2,"b":3}
            // gives 5; Tagging_NotPayUser compares it with the configured click threshold.
            int value = 0;
            foreach (var item in PlayerClickItems.Values)
            {
                value += item;
            }
            return value;
        }
    }
    /// <summary>
    /// 存储着玩家点击的所有的物品的个数 json object
    /// </summary>
    public Dictionary<string, int> PlayerClickItems
    {
        get
        {
            if (playerClickItems == null)
            {
                playerClickItems = new Dictionary<string, int>();
            }
            return playerClickItems;
        }
        set
        {

            // A null assignment is replaced by an empty dictionary before the whole map is saved
            // as JSON.
            playerClickItems = value;
            if (playerClickItems == null)
            {
                playerClickItems = new Dictionary<string, int>();
            }
            UPlayerPrefs.SetString("Player_ClickAllItems", JsonConvert.SerializeObject(playerClickItems));
        }
    }

    /// <summary>
    /// 上次购买的产品
    /// </summary>
    public string theLastPayProductID
    {
        get
        {
            return _theLastPayProductID;
        }
        set
        {
            _theLastPayProductID = value;
            UPlayerPrefs.SetString("Player_theLastPayProductID", value);
        }
    }

    /// <summary>
    /// json string 花费的金钱总大小
    /// </summary>
    public float PayMoneyCount
    {
        get
        {
            return payMoneyCount;
        }
        set
        {
            payMoneyCount = value;
            UPlayerPrefs.SetFloat("Player_PayMoneyCount", payMoneyCount);
        }
    }

    /// <summary>
    /// 玩家的标签
    /// </summary>
    public string PlayerTag
    {
        get
        {
            // While ProcessData.PlayerHasTag is false, reading the tag runs a tagging pass. The
            // flag is set before TaggingPlayer because tagging reads PlayerTag itself; setting it
            // afterwards would re-enter this getter endlessly.
            if (!AppFacade.Instance.GetDataManager().ProcessData.PlayerHasTag)
            {
                AppFacade.Instance.GetDataManager().ProcessData.PlayerHasTag = true;
                TaggingPlayer();
            }
            return playTag;
        }
        set
        {
            // Persists the tag and notifies PlayerTagChangedEvent subscribers on every assignment;
            // skipping unchanged values is left to SetPlayerTag.
            playTag = value;
            UPlayerPrefs.SetString("Player_PlayerTag", playTag.ToString());
            if (_PlayerTagChanged != null)
            {
                _PlayerTagChanged(playTag);
            }
        }
    }

    /// <summary>
    /// 玩家第一次获取到的标签
    /// </summary>
    public string FirstTag
    {
        get { return m_FirstTag; }
        set
        {
            m_FirstTag = value;
            UPlayerPrefs.SetString("PlayerFirstTag", m_FirstTag);
        }
    }

    /// <summary>
    /// 提示视频免费提示类型，默认1表示普通，2表示特殊指向提示,3表示大字体提示
    /// </summary>
    public int HintDouble
    {
        get
        {
            return m_HintDouble;
        }

        set
        {
            m_HintDouble = value;
            UPlayerPrefs.SetInt("PlayerHintDouble", value);
        }
    }

    private static event Action<string> _PlayerTagChanged;
    /// <summary>
    /// Static, so subscriptions are shared by all instances; add ignores a handler already in the
    /// invocation list and remove ignores one that is absent, so each handler runs at most once per
    /// notification.
    /// </summary>
    public static event Action<string> PlayerTagChangedEvent
    {
        add
        {
            if (_PlayerTagChanged == null
                || !_PlayerTagChanged.GetInvocationList().Contains(value))
                _PlayerTagChanged += value;
        }
        remove
        {
            if (_PlayerTagChanged != null
                && _PlayerTagChanged.GetInvocationList().Contains(value))
                _PlayerTagChanged -= value;
        }
    }
    /// <summary>
    /// 保存玩家点击过的物品
    /// </summary>
    public void SavePlayerClickItems()
    {
        // Persists click counts and then retags, so reaching the click threshold can change the
        // tag immediately.
        UPlayerPrefs.SetString("Player_ClickAllItems", JsonConvert.SerializeObject(playerClickItems));
        TaggingPlayer();
    }
    /// <summary>
    /// 玩家消费总数
    /// </summary>
    public float PlayerCostAllMoneyNums
    {
        get
        {
            float value = 0;
            // Sums price times purchased count over each purchased product, e.g. 2 × 4.99 + 1 ×
            // 9.99 = 19.97; products GetPrice cannot resolve add 0.
            foreach (var item in AppFacade.Instance.GetDataManager().ShopData.PurchasedItems.Keys)
            {
                value += GetPrice(item) * AppFacade.Instance.GetDataManager().ShopData.PurchasedItems[item];
            }
            return value;
        }
    }

    /// <summary>
    /// 玩家打标签
    /// 规则：根据消费总金额 打标签
    /// 非付费用户特殊打标签
    /// </summary>
    public void TaggingPlayer()
    {
        // Reading PlayerTag here may itself run a first tagging pass; the old value is captured so
        // the global event, log and report fire only when this pass changes the tag.
        string last_tag = PlayerTag;
        float cost = PlayerCostAllMoneyNums;
        // Zero total means no purchase that GetPrice can value above 0, which routes the player to
        // the non-paying rules.
        if (cost == 0)
        {
            Tagging_NotPayUser();
        }
        else
        {
            Tagging_PayUser(cost);
        }
        if (PlayerTag != last_tag)
        {
            EventUtil.EventDispatcher.TriggerEvent(GlobalEvents.PlayTagChange);
            BetaLog.Log.Error(last_tag + "============================================>" + PlayerTag);
            ReportDataManager.shop_user_type_change();
        }
    }
    /// <summary>
    /// 特意封装重新打标签的函数：打标签放钱变动的时候被触发
    /// </summary>
    public void ReTaggingPlayerOwingtoPay()
    {
        // Runs the same sequence as TaggingPlayer, as a separate entry point for payment changes.
        string last_tag = PlayerTag;
        float cost = PlayerCostAllMoneyNums;
        if (cost == 0)
        {
            Tagging_NotPayUser();
        }
        else
        {
            Tagging_PayUser(cost);
        }
        if (PlayerTag != last_tag)
        {
            EventUtil.EventDispatcher.TriggerEvent(GlobalEvents.PlayTagChange);
            BetaLog.Log.Error(PlayerTag + "============================================>" + last_tag);
            ReportDataManager.shop_user_type_change();
        }
    }

    /// <summary>
    /// 付费用户打标签的方法
    /// 按线上配置的消费区间设置标签
    /// </summary>
    void Tagging_PayUser(float costNum)
    {
        // Without the online config there are no spending ranges, so a paying player's tag stays
        // unchanged.
        if (!AppFacade.Instance.GetDataManager().tagData.loadonlineConfig)
        {
            BetaLog.Log.Info("没有获取到线上tag配置参数，不切换付费tag");
            return;
        }
        //字段格式  low_water:0,5;campaign:5,30;
        string tags = AppFacade.Instance.GetDataManager().tagData.data.BusinessTags;

        // Each non-empty segment is "tag:low,high", with low included and high excluded. For
        // "low_water:0,5;campaign:5,30;" a cost of 12 or 5 gives campaign, while 30 matches
        // nothing and changes nothing. The trailing ';' yields an empty segment, which is skipped.
        string[] lines = tags.Split(';');
        for (int i = 0; i < lines.Length; i++)
        {
            if (lines[i].Length > 0)
            {
                var tagAndCosts = lines[i].Split(':');
                var costsVal = tagAndCosts[1].Split(',');
                float low = 0;
                // A bound that fails to parse stays 0; when ranges overlap, every match calls
                // SetPlayerTag in order, so the last accepted match wins.
                float.TryParse(costsVal[0], NumberStyles.Float, CultureInfo.InvariantCulture, out low);
                float high = 0;
                float.TryParse(costsVal[1], NumberStyles.Float, CultureInfo.InvariantCulture, out high);
                if (costNum >= low && costNum < high)
                {
                    //付费玩家
                    SetPlayerTag(tagAndCosts[0]);
                }
            }
        }
    }

    /// <summary>
    /// 没有付费的玩家打的标签
    /// </summary>
    void Tagging_NotPayUser()
    {
        // Configured group-id lists win outright, checked highiap, then superhighiap, then
        // lowcampaign, before any conversion data is examined; ids present in two lists get the
        // first.
        if (CheckUserChannelIdIsHighIap())
        {
            BetaLog.Log.Info("用户分组：直接在配置中highiap");
            SetPlayerTag(PlayerTagEnum.highiap.ToString());
            return;
        }
        if (CheckUserChannelIdIsSuperHighIap())
        {
            BetaLog.Log.Info("用户分组：直接在配置中superhighiap");
            SetPlayerTag(PlayerTagEnum.superhighiap.ToString());
            return;
        }
        if (CheckUserChannelIdIsLowCampaignIap())
        {
            BetaLog.Log.Info("用户分组：直接在配置中lowiap");
            SetPlayerTag(PlayerTagEnum.lowcampaign.ToString());
            return;
        }
        // With no conversion data yet the player defaults to campaign, which SetPlayerTag still
        // refuses when the current tag is user_free or lowcampaign.
        if (!AppFacade.Instance.GetDataManager().AdData.IsHasConversionData)
        {
            BetaLog.Log.Info("本地还没有获取appsflyer标签");
            AppFacade.Instance.GetDataManager().ProcessData.appsflyerconfig = "本地没有appsflyer标签，默认campaign";
            SetPlayerTag(PlayerTagEnum.campaign.ToString());
            return;
        }
        AppFacade.Instance.GetDataManager().ProcessData.appsflyerconfig = AppFacade.Instance.GetDataManager().AdData.AppsflyerAllData;
        // Lowercased so the substring checks against the lowercase tag names match regardless of
        // the channel's case.
        string channel = AppFacade.Instance.GetDataManager().AdData.ChannelConversion.ToLower();
        string checkAppsflyerInfoTag = CheckAppsflyerInfoTag(channel);

        // A user_free result from conversion data, or a current user_free tag, ends the pass, so
        // this path never moves a player out of user_free.
        if (checkAppsflyerInfoTag == PlayerTagEnum.user_free.ToString())
        {
            SetPlayerTag(checkAppsflyerInfoTag);
            return;
        }

        if (PlayerTag == PlayerTagEnum.user_free.ToString())
        {
            SetPlayerTag(PlayerTagEnum.user_free.ToString());
            return;
        }

        if (AppFacade.Instance.GetDataManager().tagData.loadonlineConfig)
        {
            // Only channels containing "campaign", which includes any "lowcampaign" channel, are
            // upgraded to highiap once total clicks reach the configured count, e.g. a threshold
            // of 10 and 10 clicks.
            if(channel.Contains(PlayerTagEnum.lowcampaign.ToString()) || channel.Contains(PlayerTagEnum.campaign.ToString()))
            {
                if (PlayerClickItemTimes >= AppFacade.Instance.GetDataManager().tagData.data.PlayerClickItemTimes)
                {
                    checkAppsflyerInfoTag = PlayerTagEnum.highiap.ToString();//点击次数达到配置就升级成highiap
                }
            }
        }

        //获取用户从在线参数中读取自己的标签达到的规则，判断是否可以切换完标签
        if (AppFacade.Instance.GetDataManager().tagData.loadonlineConfig)
        {
            // Lookups use the tag held before this pass, and a met condition overrides the click
            // upgrade above, so a campaign player meeting the user_free condition becomes
            // user_free even with enough clicks.
            if (conditionMap.ContainsKey(PlayerTag) && CheckUserIsUserFreeTag(conditionMap[PlayerTag]()))
            {
                checkAppsflyerInfoTag = PlayerTagEnum.user_free.ToString();
            }
            if (xiapToCampaign.ContainsKey(PlayerTag) && CheckUserIsUserFreeTag(xiapToCampaign[PlayerTag]()))
            {
                checkAppsflyerInfoTag = PlayerTagEnum.campaign.ToString();
            }
        }
        SetPlayerTag(checkAppsflyerInfoTag);
    }

    /// <summary>
    /// 检查玩家是否是首次获得appsflyer标签
    /// </summary>
    /// <param name="channel"></param>
    private string CheckAppsflyerInfoTag(string channel)
    {
        // Only the first call decides from the channel; the stored flag makes every later call
        // return the current tag, so this assignment happens once while that flag stays saved.
        if (UPlayerPrefs.GetBool("PlayerTaggingTagByAppsflyer", false))
        {
            return PlayerTag;
        }
        else
        {
            UPlayerPrefs.SetBool("PlayerTaggingTagByAppsflyer", true);
        }

        string tag = PlayerTag;
        if (channel.Contains(PlayerTagEnum.campaign.ToString())
            || channel.Contains(PlayerTagEnum.lowcampaign.ToString())
            || channel.Contains(PlayerTagEnum.highiap.ToString())
            || channel.Contains(PlayerTagEnum.superhighiap.ToString())
            || channel.Contains(PlayerTagEnum.user_free.ToString()))
        {
            // Checked from most to least specific because matching is by substring: "superhighiap"
            // contains "highiap" and "lowcampaign" contains "campaign". A channel like
            // "fb_lowcampaign" also contains "campaign" but gets lowcampaign. A channel containing
            // only "user_free" matches none of these branches and keeps the current tag.
            if (CheckPlayerFrom(channel, PlayerTagEnum.superhighiap.ToString()))
            {
                tag = PlayerTagEnum.superhighiap.ToString();
            }
            else if (CheckPlayerFrom(channel, PlayerTagEnum.highiap.ToString()))
            {
                tag = PlayerTagEnum.highiap.ToString();
            }
            else if (CheckPlayerFrom(channel, PlayerTagEnum.lowcampaign.ToString()))
            {
                tag = PlayerTagEnum.lowcampaign.ToString();
            }
            else if (CheckPlayerFrom(channel, PlayerTagEnum.campaign.ToString()))
            {
                if (PlayerTag!=PlayerTagEnum.user_free.ToString())
                {
                    tag = PlayerTagEnum.campaign.ToString(); 
                }
                else
                {
                    tag = PlayerTagEnum.user_free.ToString();
                }
            }
        }
        else
        {
            // A channel naming no known tag gives campaign unless the player is already user_free.
            if (PlayerTag != PlayerTagEnum.user_free.ToString())
            {
                tag = PlayerTagEnum.campaign.ToString(); 
            }
            else
            {
                tag = PlayerTagEnum.user_free.ToString();
            }
        }
        return tag;
    }

    //根据从各种渠道获得的付费数值打标签，设置玩家的付费标签
    void SetPlayerTag(string tag)
    {
        // Console-locked tags never change automatically.
        if (UseConsole)
        {
            return;
        }

        if (!PlayerTag.Equals(tag))
        {
            // A move to campaign is refused from user_free or lowcampaign; any other change goes
            // through the PlayerTag setter, which saves and notifies.
            if (tag==PlayerTagEnum.campaign.ToString())
            {
                if (PlayerTag==PlayerTagEnum.user_free.ToString()||PlayerTag==PlayerTagEnum.lowcampaign.ToString())
                {
                    return;
                }
            }
            PlayerTag = tag;
        }
    }

    /// <summary>
    /// 检查渠道是否包含指定标签
    /// </summary>
    /// <param name="channel"></param>
    /// <param name="campaign"></param>
    /// <returns></returns>
    bool CheckPlayerFrom(string channel, string campaign)
    {
        if (channel.Contains(campaign))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// 视频漏斗数据看配置文件判断用户是否都是user_free用户为标志
    /// </summary>
    /// <returns></returns>
    bool CheckUserIsUserFreeTag(string conditions)
    {
        // Clauses such as "level:30;installDays:7;openShopTimes:5" are ORed, and the first
        // satisfied one returns true; e.g. unlockAbsLevel 31 meets level:30. Segments without ':'
        // and unknown keys are ignored, and a number that fails to parse becomes 0.
        if (string.IsNullOrEmpty(conditions) || (!AppFacade.Instance.GetDataManager().tagData.loadonlineConfig))
        {
            return false;
        }
        if (AppFacade.Instance.GetDataManager() == null)
        {
            return false;
        }
        string[] values = conditions.Split(';');
        string[] setvalue;
        int value = 0;
        for (int i = 0; i < values.Length; i++)
        {
            if (values[i].Length > 0 && values[i].Contains(":"))
            {
                setvalue = values[i].Split(':');
                if (setvalue[0].Equals("level"))
                {
                    int.TryParse(setvalue[1], out value);
                    if (AppFacade.Instance.GetDataManager().LevelData.unlockAbsLevel >= value)
                    {
                        BetaLog.Log.Info("用户关卡满足userfree标签");
                        return true;
                    }
                }
                else if (setvalue[0].Equals("installDays"))
                {
                    int.TryParse(setvalue[1], out value);
                    // Install age is measured in fractional days, so installDays:7 passes once 7
                    // full days have elapsed since InstallDateTime.
                    if ((DateTime.Now.Subtract(AppFacade.Instance.GetDataManager().localInfo.InstallDateTime)).TotalDays >= value)
                    {
                        BetaLog.Log.Info("用户关卡满足userfree标签");
                        return true;
                    }
                }
                else if (setvalue[0].Equals("openShopTimes"))
                {
                    int.TryParse(setvalue[1], out value);
                    if (AppFacade.Instance.GetDataManager().PlayerData.OpenShopTimes >= value)
                    {
                        BetaLog.Log.Info("用户关卡满足userfree标签");
                        return true;
                    }
                }
            }
        }
        return false;
    }

    /// <summary>
    /// 检查是否是hightiap渠道
    /// </summary>
    /// <returns></returns>
    bool CheckUserChannelIdIsHighIap()
    {
        if (AppFacade.Instance.GetDataManager().SourceData != null)
        {
            return CheckUserChannelIdIsUAC(AppFacade.Instance.GetDataManager().SourceData.AppsflyerGroupIdsInHighIap);
        }
        else
        {
            return false;
        }

    }

    /// <summary>
    /// 检查是否是superhighiap渠道用户
    /// superhighiap单独设置
    /// </summary>
    /// <returns></returns>
    bool CheckUserChannelIdIsSuperHighIap()
    {
        if (AppFacade.Instance.GetDataManager().SourceData != null)
        {
            return CheckUserChannelIdIsUAC(AppFacade.Instance.GetDataManager().SourceData.AppsflyerGroupIdsInSuperHighIap);
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// 检查是否是lowcampaign渠道用户
    /// </summary>
    /// <returns></returns>
    bool CheckUserChannelIdIsLowCampaignIap()
    {

        if (AppFacade.Instance.GetDataManager().SourceData != null)
        {
            return CheckUserChannelIdIsUAC(AppFacade.Instance.GetDataManager().SourceData.AppsflyerGroupIdsInLowCampaign);
        }
        else
        {
            return false;
        }

    }

    /// <summary>
    ///  高iap用户渠道id判断，高iap用户渠道id
    /// </summary>
    /// <param name="channelids"></param>
    /// <returns></returns>
    bool CheckUserChannelIdIsUAC(string channelids)
    {
        // channelids is a comma list matched exactly against the player's group id or conversion
        // channel, e.g. "123,abc" matches group id "123"; empty entries are skipped, and an empty
        // list or missing AdData value means no match.
        if (string.IsNullOrEmpty(channelids))
        {
            return false;
        }
        string appsflyerGroupid = AppFacade.Instance.GetDataManager().AdData.ChannelGroupId;
        string appsflyerConversion = AppFacade.Instance.GetDataManager().AdData.ChannelConversion;
        if (string.IsNullOrEmpty(appsflyerGroupid) || string.IsNullOrEmpty(appsflyerConversion))
        {
            return false;
        }
        string[] values = channelids.Split(',');
        for (int i = 0; i < values.Length; i++)
        {
            if (!string.IsNullOrEmpty(values[i]))
            {
                // The conversion value is compared as stored, case-sensitively, unlike the
                // lowercased copy used in Tagging_NotPayUser.
                if (appsflyerGroupid.Equals(values[i]) || appsflyerConversion.Equals(values[i]))
                {
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// 获得商品的真实价格
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public float GetPrice(string id)
    {
        float value = 0;
        IapServerPruduct iapItem = AppFacade.Instance.GetDataManager().ShopData.GetIapProduct(id);
        // Unknown products are logged and priced at 0, so they add nothing to total spend.
        if (iapItem == null)
        {
            BetaLog.Log.Error("GetPrice IapItems NUll");
            return 0;
        }

        // Parsing with the invariant culture reads "4.99" the same under any device locale; a
        // failed parse leaves value at 0.
        bool isOK = float.TryParse(iapItem.productDollarPrice, NumberStyles.Float, CultureInfo.InvariantCulture, out value);
        if (!isOK)
        {
            BetaLog.Log.Error("GetPrice IapItems productPrice Not Right");
        }
        return value;
    }

    /// <summary>
    /// 之前一次支付的时间
    /// </summary>
    public DateTime PreviousPayMoneyTime
    {
        get
        {
            return m_PreviousPayMoneyTime;
        }
        set
        {
            m_PreviousPayMoneyTime = value;
            // Saved with DateTime.ToString() under the current culture and read back in Initilize
            // through Utils.ConvertTime.
            UPlayerPrefs.SetString("PlayerTheLastPayTime", m_PreviousPayMoneyTime.ToString());
        }
    }

    /// <summary>
    /// 玩家两次支付时间的间隔
    /// </summary>
    public int PlayerDistanceInTwoPay
    {
        get
        {
            return playerDistanceInTwoPay;
        }
        set
        {
            playerDistanceInTwoPay = value;
            UPlayerPrefs.SetInt("playerDistanceInTwoPay", playerDistanceInTwoPay);
        }
    }

    public void SubPlayerPayDistance()
    {
        // The interval must be computed before the timestamp is overwritten; it counts whole days
        // only, e.g. 3.5 days since the last payment stores 3.
        PlayerDistanceInTwoPay = (DateTime.Now - PreviousPayMoneyTime).Days;
        PreviousPayMoneyTime = System.DateTime.Now;
    }


    /// <summary>
    /// 返回1就是付了钱，返回0是没有付钱
    /// </summary>
    /// <returns></returns>
    public int GetPaySwitch()
    {
        // Returns 1 for any nonzero recomputed spend, 0 otherwise.
        if (PlayerCostAllMoneyNums == 0)
            return 0;
        return 1;
    }
    /// <summary>
    /// 记录玩家点取了哪些 IAP物件，以及分别点了几次
    /// </summary>
    /// <param name="productID"></param>
    public void RecordPlayerClickIap(string productID)
    {
        // Increments this product's count, storing 1 on the first click, then saves and retags
        // through SavePlayerClickItems.
        if (PlayerClickItems.ContainsKey(productID))
        {
            int value = PlayerClickItems[productID];
            PlayerClickItems[productID] = value + 1;
        }
        else
        {
            PlayerClickItems.Add(productID, 1);
        }
        SavePlayerClickItems();
    }
    #endregion
}
