/*
 * Central store for the game's data objects, which other code reaches through AppFacade's data
 * manager. Awake creates and initializes most of them up front, then applies a
 * once-per-calendar-day reset. Other access goes through properties that create, and for most
 * types initialize, a missing object on first use, so those getters don't return null. A few
 * values are plain settable properties filled by other code, such as IapEncryptData, which the
 * business config manager replaces after decrypting the IAP file.
 */
using System;
using System.Globalization;
using UnityEngine;

public class DataManager : MonoBehaviour
{
    private LevelData m_LevelData;
    private LocalInfo m_localInfo;
    private PurchaseData m_ShopData;
    private BusinessBehaviorData m_BusinessBehaviorData;
    private CurrencyData m_CurrencyData;
    private SkillData m_SkillData;
    private PlayerData m_PlayerData;
    private UserGuideData m_UserGuideData;
    private PiggyBankData m_PiggyBankData;
    private AdvertisementData m_AdData;
    private ProcessData m_ProcessData;
    private BonusData m_bonusData;
    private HintUserGuideData hintUserGuideData;
    private IronSourceData m_SourceData;
    private TagData tagdata;
    private ServerSyncResponseData m_ServerSyncData;
    private PassLevelRewardData m_passlevelRewardData;
    private IapEncryptData m_IapEncryptData;
    private PropStatisticsData m_PropStatisticsData;


    /// <summary>
    /// Each field is checked before it is created, so an object a getter already built (if another
    /// component read it before this Awake) is kept rather than replaced. LocalInfo, UserGuideData,
    /// HintUserGuideData, TagData and the other fields not listed here are left to their getters.
    /// ResetData runs last because it reads PlayerData and ShopData.
    /// </summary>
    public void Awake()
    {
        if (m_ProcessData == null)
        {
            m_ProcessData = new ProcessData();
            m_ProcessData.Initilize();
        }

        if (m_LevelData == null)
        {
            m_LevelData = new LevelData();
            m_LevelData.Initilize();
        }

        if (m_ShopData == null)
        {
            m_ShopData = new PurchaseData();
            m_ShopData.Initilize();
        }

        if (m_BusinessBehaviorData == null)
        {
            m_BusinessBehaviorData = new BusinessBehaviorData();
            m_BusinessBehaviorData.Initilize();
        }

        if (m_CurrencyData == null)
        {
            m_CurrencyData = new CurrencyData();
            m_CurrencyData.Initilize();
        }

        if (m_SkillData == null)
        {
            m_SkillData = new SkillData();
            m_SkillData.Initilize();
        }

        if (m_PlayerData == null)
        {
            m_PlayerData = new PlayerData();
            m_PlayerData.Initilize();
        }

        if (m_PiggyBankData == null)
        {
            m_PiggyBankData = new PiggyBankData();
            m_PiggyBankData.Initilize();
        }

        if (m_AdData == null)
        {
            m_AdData = new AdvertisementData();
            m_AdData.Initilize();
        }

        if (m_bonusData == null)
        {
            m_bonusData = new BonusData();
            // BonusData is set up through Init rather than Initilize, here and in its getter.
            m_bonusData.Init();
        }

        if (m_PropStatisticsData == null)
        {
            m_PropStatisticsData = new PropStatisticsData();
            m_PropStatisticsData.Initilize();
        }

        ResetData();
    }

    public LevelData LevelData
    {
        get
        {
            if (m_LevelData == null)
            {
                m_LevelData = new LevelData();
                m_LevelData.Initilize();
            }
            return m_LevelData;
        }
    }

    /// <summary>
    /// Created without any initialize call, unlike most other getters; IronSourceData,
    /// ServerSyncData and IapEncryptData follow the same pattern.
    /// </summary>
    public LocalInfo localInfo
    {
        get
        {
            if (m_localInfo == null)
            {
                m_localInfo = new LocalInfo();
            }
            return m_localInfo;
        }
    }

    public PurchaseData ShopData
    {
        get
        {
            if (m_ShopData == null)
            {
                m_ShopData = new PurchaseData();
                m_ShopData.Initilize();
            }
            return m_ShopData;
        }
    }

    public BusinessBehaviorData BusinessBehaviorData
    {
        get
        {
            if (m_BusinessBehaviorData == null)
            {
                m_BusinessBehaviorData = new BusinessBehaviorData();
                m_BusinessBehaviorData.Initilize();
            }
            return m_BusinessBehaviorData;
        }
    }

    public CurrencyData CurrencyData
    {
        get
        {
            if (m_CurrencyData == null)
            {
                m_CurrencyData = new CurrencyData();
                m_CurrencyData.Initilize();
            }
            return m_CurrencyData;
        }
    }

    public SkillData SkillData
    {
        get
        {
            if (m_SkillData == null)
            {
                m_SkillData = new SkillData();
                m_SkillData.Initilize();
            }
            return m_SkillData;
        }
    }

    public PlayerData PlayerData
    {
        get
        {
            if (m_PlayerData == null)
            {
                m_PlayerData = new PlayerData();
                m_PlayerData.Initilize();
            }
            return m_PlayerData;
        }
    }

    public UserGuideData UserGuideData
    {
        get
        {
            if (m_UserGuideData == null)
            {
                m_UserGuideData = new UserGuideData();
                m_UserGuideData.Initilize();
            }
            return m_UserGuideData;
        }
    }

    public PiggyBankData PiggyBankData
    {
        get
        {
            if (m_PiggyBankData == null)
            {
                m_PiggyBankData = new PiggyBankData();
                m_PiggyBankData.Initilize();
            }
            return m_PiggyBankData;
        }
    }

    public AdvertisementData AdData
    {
        get
        {
            if (m_AdData == null)
            {
                m_AdData = new AdvertisementData();
                m_AdData.Initilize();
            }
            return m_AdData;
        }
    }

    public ProcessData ProcessData
    {
        get
        {
            if (m_ProcessData == null)
            {
                m_ProcessData = new ProcessData();
                m_ProcessData.Initilize();
            }
            return m_ProcessData;
        }
    }

    public BonusData bonusData
    {
        get
        {
            if (m_bonusData == null)
            {
                m_bonusData = new BonusData();
                m_bonusData.Init();
            }
            return m_bonusData;
        }
    }

    public HintUserGuideData HintUserGuideData
    {
        get
        {
            if (hintUserGuideData == null)
            {
                hintUserGuideData = new HintUserGuideData();
                hintUserGuideData.Init();
            }
            return hintUserGuideData;
        }
    }

    /// <summary>
    /// NetData, IapData and ListBackgroundData have no default and stay null until assigned. The
    /// business config manager reads IapData.data.initUrl, which needs IapData set first.
    /// </summary>
    public NetSuperData NetData { get; set; }

    public NetIapData IapData { get; set; }

    public OnlineBackgroundList ListBackgroundData { get; set; }

    public IronSourceData SourceData
    {
        get
        {
            if (m_SourceData == null)
            {
                m_SourceData = new IronSourceData();
            }
            return m_SourceData;
        }
    }

    /// <summary>
    ///     标签数据
    /// </summary>
    public TagData tagData
    {
        get
        {
            if (tagdata == null)
                tagdata = new TagData();
            return tagdata;
        }
        // A null assignment is replaced by a new TagData, so tagData never reads back as null.
        set
        {
            tagdata = value;
            if (tagdata == null)
                tagdata = new TagData();
        }
    }

    public ServerSyncResponseData ServerSyncData
    {
        get
        {
            if (m_ServerSyncData == null)
            {
                m_ServerSyncData = new ServerSyncResponseData();
            }
            return m_ServerSyncData;
        }
        // Null is accepted here, but the getter then builds a fresh ServerSyncResponseData on the
        // next read.
        set { m_ServerSyncData = value; }
    }

    /// <summary>
    /// Plain pass-through with no lazy creation, so reads return null until something assigns it.
    /// </summary>
    public PassLevelRewardData PasslevelRewardData
    {
        get { return m_passlevelRewardData; }
        set { m_passlevelRewardData = value; }
    }

    public IapEncryptData IapEncryptData
    {
        get
        {
            if (m_IapEncryptData == null)
            {
                m_IapEncryptData = new IapEncryptData();
            }
            return m_IapEncryptData;
        }
        // Replaced as a whole by the business config manager when the IAP file decrypts and
        // parses. Until then, readers get an empty IapEncryptData from the getter.
        set { m_IapEncryptData = value; }
    }

    public PropStatisticsData PropStatisticsData
    {
        get
        {
            if (m_PropStatisticsData == null)
            {
                m_PropStatisticsData = new PropStatisticsData();
                m_PropStatisticsData.Initilize();
            }
            return m_PropStatisticsData;
        }
    }

    /// <summary>
    ///     获取当前拥有的最贵的商品
    /// </summary>
    /// <returns></returns>
    public string GetMaxPriceIapItem()
    {
        // Walks the purchased item keys, skips any not in the server product list, and keeps the
        // product with the highest productDollarPrice. Prices parse with the invariant culture, so
        // 4.99 reads the same on devices whose locale uses a decimal comma. For example, A at
        // 0.99, B at 4.99 and C missing from the server list give B's id. A tie keeps the first
        // product seen because the comparison is strict. No match returns an empty string, and a
        // price that isn't a number makes float.Parse throw out of this method.
        var serverDic = AppFacade.Instance.GetDataManager().ShopData.ServerProductList;
        IapServerPruduct tempMax = null;
        foreach (var key in ShopData.PurchasedItems.Keys)
        {
            if (serverDic.ContainsKey(key))
            {
                var temp = serverDic[key];
                //创建第一个最大的
                if (tempMax == null)
                    tempMax = temp;
                else
                {
                    //将要比较的数据中价格最大的选择出来。
                    if (float.Parse(temp.productDollarPrice, CultureInfo.InvariantCulture) > float.Parse(tempMax.productDollarPrice, CultureInfo.InvariantCulture))
                        tempMax = temp;
                }
            }
        }
        return (tempMax == null) ? string.Empty : tempMax.id;
    }
    
    /// <summary>
    /// 重置
    /// </summary>
    private void ResetData()
    {
        // Compares calendar dates only, in local time. A last reset at 23:50 and a start at 00:10
        // the next day give 1 and reset; two times on the same day give 0. After a gap of several
        // days, LoginDays still grows by only one. The stored time keeps its clock part, which the
        // .Date comparison ignores. This runs only from Awake.
        if ((DateTime.Now.Date - PlayerData.ResetDataPerDayTime.Date).TotalDays >= 1)
        {
            PlayerData.CompleteLevelPerDay = 0;
            ShopData.PromotePopupTimesPerDay = 0;
            PlayerData.IsPopupSpecialOffer = false;
            PlayerData.LoginDays++;
            PlayerData.ResetDataPerDayTime = DateTime.Now;
        }
    }
}
