/*
 * Gates and triggers interstitial, banner and rewarded video ads through ADUtil, combining remote
 * ad configuration, player data and locally persisted view counts. Start initialises the ad
 * library and registers listeners for purchases, config loads, player-tag changes and the banner
 * events, then defers Init by 20 seconds; Init applies the user tag and the ad-removal flag and
 * hooks the reward callback. Each rewarded placement has an IsAvailable check that runs the shared
 * network and cache gate, then the shared placement rules, then its own extra rules. The Show
 * methods repeat only the network and cache gate. Finished videos come back through
 * RewardVideoStateManager, which leads to the view being counted in AdData and the reward paid.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using BetaLog;

public class AdManager : MonoBehaviour
{
    /// <summary>
    /// Records which placement started the current video and answers the per-placement wait check;
    /// its rewarded event is subscribed only in Init.
    /// </summary>
    RewardVideoStateManager rewardVideoStateManager = new RewardVideoStateManager();
	/// <summary>
	/// Holds the cycle-wide, per-placement and per-level video counters; its Init must run before
	/// any counter is read or changed.
	/// </summary>
	AdData adData = new AdData();

    public AdManager() { }

    // Use this for initialization
    void Start()
    {
        AdEvents.Init(gameObject);
        ADUtil.InitAdlib(!AppFacade.Instance.GetDataManager().PlayerData.IsRemoveAd);
        rewardVideoStateManager.OnStart();

        // Persisted counts are loaded before the config listeners are added, so
        // CheckToResetShowTimes never runs on an unloaded dictionary.
        adData.Init();
        
        // The three config events share one handler, so local, fetched and failed configs all
        // reapply the same interstitial limits and cycle reset.
        EventUtil.EventDispatcher.AddEventListener<IapItem>(GlobalEvents.PurchaseSuccessful, OnPurchaseSucceed);
        EventUtil.EventDispatcher.AddEventListener(GlobalEvents.BusinessConfigDataLocalInit, OnConfigDataGot);
        EventUtil.EventDispatcher.AddEventListener(GlobalEvents.BusinessConfigDataRequestSuccess, OnConfigDataGot);
        EventUtil.EventDispatcher.AddEventListener(GlobalEvents.BusinessConfigDataRequestFail, OnConfigDataGot);
        BusinessBehaviorData.PlayerTagChangedEvent += OnPlayerTagChanged;
        EventUtil.EventDispatcher.AddEventListener(GlobalEvents.ShowBanner, OnShowBannerEvent);
        EventUtil.EventDispatcher.AddEventListener(GlobalEvents.HideBanner, HideBanner);
        // The local config, and at times the fetched one, was applied before this component
        // started, so the current config's limits are applied now too.
        OnConfigDataGot();

        // Until this timer fires, the user tag, the ad-removal state and the reward handler are
        // not applied.
        Timer.Schedule(this, 20f, () =>
        {
            Init();
        });
    }

	public void Init()
	{
        BetaLog.Log.Info("AD manager do init");
        // set user tag.
        ADUtil.SetUserTag(AppFacade.Instance.GetDataManager().BusinessBehaviorData.PlayerTag);

		// Init only ever disables ads; for a player without ad removal, ADUtil keeps whatever
		// state it already has.
		if  (AppFacade.Instance.GetDataManager().PlayerData.IsRemoveAd) 
		{
			ADUtil.SetAdEnable(false);
		}
		else 
		{
		}

        // From here on, each finished video reaches OnRewardVideoRewarded, which counts it and
        // picks its reward.
        rewardVideoStateManager.OnRewardedVideoAdRewardedEvent += OnRewardVideoRewarded;
	}

    /// <summary>
    /// Mirrors the registrations in Start, so a destroyed component stops receiving dispatcher and
    /// player-tag events.
    /// </summary>
    void OnDestroy()
    {
        rewardVideoStateManager.OnDestroy();
        EventUtil.EventDispatcher.RemoveEventListener<IapItem>(GlobalEvents.PurchaseSuccessful, OnPurchaseSucceed);
        EventUtil.EventDispatcher.RemoveEventListener(GlobalEvents.BusinessConfigDataLocalInit, OnConfigDataGot);
        EventUtil.EventDispatcher.RemoveEventListener(GlobalEvents.BusinessConfigDataRequestSuccess, OnConfigDataGot);
        EventUtil.EventDispatcher.RemoveEventListener(GlobalEvents.BusinessConfigDataRequestFail, OnConfigDataGot);
        BusinessBehaviorData.PlayerTagChangedEvent -= OnPlayerTagChanged;
        EventUtil.EventDispatcher.RemoveEventListener(GlobalEvents.ShowBanner, OnShowBannerEvent);
        EventUtil.EventDispatcher.RemoveEventListener(GlobalEvents.HideBanner, HideBanner);
    }

    /**AD configuration*/
    UserConfigADs ADsConfig { get{ return AppFacade.Instance.GetDataManager().BusinessBehaviorData.BusinessData.ConfigADs; } }

    /// <summary>
    /// Rebroadcasts a video availability change as a global event carrying the new state.
    /// </summary>
    void OnRewardedVideoAvailabilityChanged(bool isAvailable)
    {
        EventUtil.EventDispatcher.TriggerEvent<bool>(GlobalEvents.RewardVideoAvailabilityChanged, isAvailable);
    }

    /// <summary>
    /// Reads the stored flag rather than the purchased item, so any successful purchase that leaves
    /// IsRemoveAd set turns ads off.
    /// </summary>
    void  OnPurchaseSucceed(IapItem item) 
    {
        if (AppFacade.Instance.GetDataManager().PlayerData.IsRemoveAd) 
        {
            ADUtil.SetAdEnable(false);
        }
    }

    void OnConfigDataGot() 
    {
        // Config is absent until business data has loaded; then nothing is applied and the old
        // limits stay.
        if (ADsConfig == null)
        {
            return;   
        }
        ADUtil.SetInterstitialConfig( ADsConfig.InterstitialCompleteWaitTime, ADsConfig.InterstitialMaxCount);
        // The cycle reset is rechecked here because new config may bring a different cycle length.
        adData.CheckToResetShowTimes(ADsConfig.VideoCycleHours);
    }
    
    /// <summary>
    /// The new tag is sent to ADUtil first, then the interstitial limits and the video cycle are
    /// reapplied from the current config, as when a config arrives.
    /// </summary>
    void OnPlayerTagChanged(string playTag)
    {
        // active ab test.
        ADUtil.SetUserTag(playTag);
        OnConfigDataGot();
    }

    public void SetGameLevel(int level)
    {
        ADUtil.SetGameLevel(level);
    }

    /**
     * 移除广告
     */
    public void DisableAD()
    {
        ADUtil.SetAdEnable(false);
    }
    
    /**********************************/
    /**插页广告与奖励视频广告刷新***/
    /**********************************/
	public void OnLevelStart()
	{
		// The per-level wrong-word counters start at zero with each level.
		Data.WrongWordVideoShowTimesOneLevel = 0;
		Data.WrongTimesOneLevel = 0;
    }

    /// <summary>
    /// A right answer or a used hint resets the wrong-answer counter and each wrong answer adds one;
    /// WrongWordVideoIsAvailable checks it against FirstWrongTimes and RepeatInterval.
    /// </summary>
    public void OnPlayerMakeAnswer(bool isRight)
    {
        // reset at right;
        if (isRight)
        {
            Data.WrongTimesOneLevel = 0;
        }
        else
        {
            Data.WrongTimesOneLevel++;
            if (WrongWordVideoIsAvailable())
            {
            }
        }
    }
    
    public void OnHintUsed()
    {
        Data.WrongTimesOneLevel = 0;
    }
    
	public void OnShopClosed()
	{
	}

	public void OnPromoteDialogClosed()
	{
	}

	/// <summary>
	/// Exposes the shared counters so other code reads the same AdData instance this manager
	/// updates.
	/// </summary>
	public AdData Data
	{
		get	
		{
			return adData;
		}
	}

    /**插页广告**/
    public void ShowInterstitial()
    {
        // The default location is the level-complete interstitial.
        ShowInterstitial("complete");
    }

    //不满足条件则不显示
    public void ShowInterstitial(string location) 
    {
        if (AppFacade.Instance.GetDataManager().PlayerData.IsRemoveAd) 
        {
            BetaLog.Log.Info("ShowInterstitial - ad removed");
            return;
        }

        int level = AppFacade.Instance.GetDataManager().LevelData.currentLevel;

        // Blocked only when the current level is below InterstitialBeginLevel and the shop has
        // also been opened fewer times than InterstitialShopOpenTimes. Example: BeginLevel 8 and
        // ShopOpenTimes 2 block a call at level 3 after 1 shop open but let it show after 2.
        if (level < ADsConfig.InterstitialBeginLevel && 
            AppFacade.Instance.GetDataManager().PlayerData.OpenShopTimes < ADsConfig.InterstitialShopOpenTimes) 
        {
			BetaLog.Log.Info ("ShowInterstitial - not reach condition");
			return;
		}

        StartCoroutine(ShowInterstitialCor(location));
    }

    /// <summary>
    /// Waits half a second before the SDK call; the removal and condition checks happen before the
    /// wait, not after it.
    /// </summary>
    IEnumerator ShowInterstitialCor(string location)
    {
        yield return new WaitForSeconds(0.5f);
        ADUtil.ShowInterstitial(location);
    }

    //直接调用 不检查条件
    public void ShowInterstitialIgnoreCondition(string location)
    {
        // Skips the level and shop rules but still honors ad removal.
        if (AppFacade.Instance.GetDataManager().PlayerData.IsRemoveAd) 
        {
            BetaLog.Log.Info("ShowInterstitialIgnoreCondition - ad removed");
            return;
        }

        StartCoroutine(ShowInterstitialCor(location));
    }

    // <summary> 
    // This function call loading the interstietial ad form memory or the server.  
    // </summary>
    public void LoadInterstitial(string location)
    {
        ADUtil.loadInterstitial(location);
    }

    // <summary> 
    // Checking if Interstitial Ad is ready for at the moment   
    // </summary> 
    public bool IsInterstitialReady(string location)
    {
        return ADUtil.IsInterstitialReady(location);
    }
    
    /**视频广告*/
    public static readonly string REWARD_Shop = "shop_rewarded_video";
    /// <summary>
    /// Placement names handed to the state manager and matched again in OnRewardVideoRewarded to
    /// choose a reward.
    /// </summary>
    public static readonly string REWARD_Game = "game_rewarded_video";
    public static readonly string REWARD_LackCion = "lackcoin_rewarded_video";
    public static readonly string REWARD_BonusWord = "bonusword_rewarded_video";
    public static readonly string REWARD_SubWorld = "subworld_rewarded_video";
    public static readonly string REWARD_WrongWord = "wheel_rewarded_video";

    public void LoadRewardVideo()
    {
        ADUtil.LoadRewardedVideo();
    }

    /// <summary>
    /// Shared first gate for every rewarded placement. It first rolls the view cycle over if it has
    /// expired, so the max-count check that follows sees fresh counts; when no video is cached it
    /// starts a load and reports false, so a later call may succeed.
    /// </summary>
    public bool NormalVideoIsAvailable()
    {
        adData.CheckToResetShowTimes(ADsConfig.VideoCycleHours);

        if (!PlatformUtil.GetNetReachAble())
        {
            BetaLog.Log.Info ("reward video invalid - no net");
            return false;
        }
        
        if (!ADUtil.RewardedVideoIsReady())
        {
            BetaLog.Log.Info("reward video invalid - ad not cached");
            LoadRewardVideo();
            return false;
        }
        
        return true;
    }

    /// <summary>
    /// Base rules in order: placement present and shown, cycle views below VideoMaxCount, current
    /// level at least BeginLevel, then the cooldown check unless ignoreCD; the first failing rule
    /// is logged and gives false.
    /// </summary>
    bool IsVideoLocationMatchBaseCondition(string location, BaseRewardVideoConfig config, bool ignoreCD = false)
    {
        // 0 not available.
        if (config == null || !config.IsShown)
        {
            BetaLog.Log.Info (location + " invalid - closed " );
            return false;
        }

        // The count is shared across all placements: 5 views anywhere with VideoMaxCount 5 closes
        // every placement until the cycle resets.
        if (adData.VideoShowTimes >= ADsConfig.VideoMaxCount)
        {
            BetaLog.Log.Info (location + " invalid - reach max count " + adData.VideoShowTimes + "/" + ADsConfig.VideoMaxCount);
            return false;
        }
		
		if (AppFacade.Instance.GetDataManager().LevelData.currentLevel < config.BeginLevel)
		{
			BetaLog.Log.Info (location + " invalid - not reach level " + AppFacade.Instance.GetDataManager().LevelData.currentLevel + "/" + config.BeginLevel);
			return false;
		}
		
		// The placement stays unavailable until VideoWaitTime seconds have passed since its last show.
		if (!ignoreCD && !rewardVideoStateManager.IsLocationAvalible(location, config.VideoWaitTime))
		{
			BetaLog.Log.Info (location + " invalid - in cd");
			return false;
		}
		
        return true;
    }

    public bool ShopVideoIsAvailable()
    {
        if (!NormalVideoIsAvailable())
        {
            return false;
        }

        if (!IsVideoLocationMatchBaseCondition(REWARD_Shop, ADsConfig.ShopRewardVideoConfig, false)) 
        {
            return false;
        }

        BetaLog.Log.Info ("shop reward video available");
        return true;
    }

    public bool LackCoinVideoIsAvailable()
    {
        if (!NormalVideoIsAvailable())
        {
            return false;
        }

        if (!IsVideoLocationMatchBaseCondition(REWARD_LackCion, ADsConfig.LackCoinRewardVideoConfig, false))
        {
            return false;
        }
        
        int coins = AppFacade.Instance.GetDataManager().CurrencyData.CurrentBalance;
        // Offered only while the balance is strictly below LackCoins: with LackCoins 100, a
        // balance of 99 passes and 100 fails.
        if (coins >= ADsConfig.LackCoinRewardVideoConfig.LackCoins)
        {
            BetaLog.Log.Info ("lackcoin reward video invalid - coins too much " + coins + "/" + ADsConfig.LackCoinRewardVideoConfig.LackCoins);
            return false;
        }

        // Offered only once the promote dialog was closed CloseTimes times: with CloseTimes 2, a
        // close count of 1 fails and 2 passes.
        if (AppFacade.Instance.GetDataManager().PlayerData.PromoteDialogCloseTimes <
			ADsConfig.LackCoinRewardVideoConfig.CloseTimes)
		{
			BetaLog.Log.Info ("lackcoin reward video invalid - promote close not reach " + AppFacade.Instance.GetDataManager().PlayerData.PromoteDialogCloseTimes + "/" + ADsConfig.LackCoinRewardVideoConfig.CloseTimes);
			return false;
		}

        BetaLog.Log.Info ("lackcoin reward video available");
        return true;
    }

    public bool BonusWordVideoIsAvailable()
    {
        if (!NormalVideoIsAvailable())
        {
            return false;
        }

        if (!IsVideoLocationMatchBaseCondition(REWARD_BonusWord, ADsConfig.BonusWordRewardVideoConfig, false))
        {
            return false;
        }

        BetaLog.Log.Info ("bonus word reward video available");
        return true;
    }

    public bool SubWorldVideoIsAvailable()
    {
        if (!NormalVideoIsAvailable())
        {
            return false;
        }

        if (!IsVideoLocationMatchBaseCondition(REWARD_SubWorld, ADsConfig.SubworldRewardVideoConfig, false))
        {
            return false;
        }

        BetaLog.Log.Info ("sub world reward video available");
        return true;
    }

    public bool GameVideoIsAvailable(bool ignoreCD = false)
    {
        if (!NormalVideoIsAvailable())
        {
            return false;
        }

        if (!IsVideoLocationMatchBaseCondition(REWARD_Game,  ADsConfig.GamePlayRewardVideoConfig, ignoreCD))
        {
            return false;
        }
        BetaLog.Log.Info ("game reward video available");
        return true;
    }

    public bool WrongWordVideoIsAvailable()
    {
        if (!NormalVideoIsAvailable())
        {
            return false;
        }

        if (!IsVideoLocationMatchBaseCondition(REWARD_WrongWord, ADsConfig.WrongWordRewardVideoConfig, false))
        {
            return false;
        }
        
        int coins = AppFacade.Instance.GetDataManager().CurrencyData.CurrentBalance;
        // Here the coin limit is inclusive: with MinCoin 50, a balance of 50 passes and 51 fails.
        if (coins > ADsConfig.WrongWordRewardVideoConfig.MinCoin)
        {
            BetaLog.Log.Info ("reward video invalid - wrong word video coin " + coins + "/" + ADsConfig.WrongWordRewardVideoConfig.MinCoin);
            return false;
        }

        int wrongTimes = adData.WrongTimesOneLevel;
        // Offered at the FirstWrongTimes-th wrong answer and then every RepeatInterval more: with 6
        // and 4, at 6, 10, 14... A RepeatInterval of 0 throws DivideByZeroException.
        int wrongInterval = wrongTimes - ADsConfig.WrongWordRewardVideoConfig.FirstWrongTimes;
        // 判断错误次数
        if (wrongInterval < 0 || wrongInterval % ADsConfig.WrongWordRewardVideoConfig.RepeatInterval != 0)
        {
            BetaLog.Log.Info ("reward video invalid - wrong word times " + wrongTimes + "/" + ADsConfig.WrongWordRewardVideoConfig.FirstWrongTimes + "/" + ADsConfig.WrongWordRewardVideoConfig.RepeatInterval);
            return false;
        }

        // 判断每关次数
        if (adData.WrongWordVideoShowTimesOneLevel >= ADsConfig.WrongWordRewardVideoConfig.MaxShowTimesPerLevel)
        {
            BetaLog.Log.Info ("reward video invalid - wrong word video level max times " + adData.WrongWordVideoShowTimesOneLevel + "/" + ADsConfig.WrongWordRewardVideoConfig.MaxShowTimesPerLevel);
            return false;
        }

        // 判断关闭次数
        if (adData.WrongWordVideoCloseTimesOneDay >= ADsConfig.WrongWordRewardVideoConfig.CloseTimes)
        {
            BetaLog.Log.Info ("reward video invalid - wrong word video close times " + adData.WrongWordVideoCloseTimesOneDay + "/" + ADsConfig.WrongWordRewardVideoConfig.CloseTimes);
            return false;
        }

        BetaLog.Log.Info ("wrong word reward video available");
        return true;
    }

    /// <summary>
    /// The Show methods recheck only network and cache, not the placement rules of the matching
    /// IsAvailable method.
    /// </summary>
    public bool ShowShopRewardVideo()
    {
        if (!NormalVideoIsAvailable())
        {
            return false;
        }
        
        ShowRewardVideo(REWARD_Shop);
        return true;
    }

    public bool ShowGameRewardVideo()
    {
        if (!NormalVideoIsAvailable())
        {
            return false;
        }
        
        ShowRewardVideo(REWARD_Game);
        return true;
    }

    public bool ShowLackCoinRewardVideo()
    {
        if (!NormalVideoIsAvailable())
        {
            return false;
        }
        
        // The promote-dialog close count is cleared as the video starts, before any reward
        // arrives.
        AppFacade.Instance.GetDataManager().PlayerData.PromoteDialogCloseTimes = 0;
        ShowRewardVideo(REWARD_LackCion);
        return true;
    }

    public bool ShowBonusWordRewardVideo()
    {
        if (!NormalVideoIsAvailable())
        {
            return false;
        }
        
        ShowRewardVideo(REWARD_BonusWord);
        return true;
    }

    public bool ShowSubworldRewardVideo()
    {
        if (!NormalVideoIsAvailable())
        {
            return false;
        }
        
        ShowRewardVideo(REWARD_SubWorld);
        return true;
    }

    public bool ShowWrongWordRewardVideo()
    {
        // A missing wrong-word config stops the show here, before the shared gate runs.
        if (ADsConfig.WrongWordRewardVideoConfig == null || !NormalVideoIsAvailable())
        {
            return false;
        }
        
        ShowRewardVideo(REWARD_WrongWord);
        return true;
    }

    /// <summary>
    /// The placement is recorded with the state manager before the SDK call, so the later reward
    /// callback can name it.
    /// </summary>
    public void ShowRewardVideo(string eventName)
    {
        rewardVideoStateManager.ShowRewardVideo(eventName);
        ADUtil.ShowRewardBasedVideo();
    }

    void OnRewardVideoRewarded(string eventName, RewardVideoPlacement placement)
    {
        // Placements without a branch below keep these defaults: no hint and 25 coins.
        bool isHintReward = false;
        int rewardCoin = 25;
        
        if (eventName != null) 
        {
            if (eventName.Equals(REWARD_Game)) 
            {
                isHintReward = ADsConfig.GamePlayRewardVideoConfig.RewardHint;
                rewardCoin = ADsConfig.GamePlayRewardVideoConfig.RewardCoin;
            } 
            else if (eventName.Equals(REWARD_Shop)) 
            {
                isHintReward = ADsConfig.ShopRewardVideoConfig.RewardHint;
                rewardCoin = ADsConfig.ShopRewardVideoConfig.RewardCoin;
            } 
            else if (eventName.Equals(REWARD_LackCion)) 
            {
                isHintReward = ADsConfig.LackCoinRewardVideoConfig.RewardHint;
                rewardCoin = ADsConfig.LackCoinRewardVideoConfig.RewardCoin;
            } 
            else if (eventName.Equals(REWARD_SubWorld)) 
            {
                isHintReward = ADsConfig.SubworldRewardVideoConfig.RewardHint;
                rewardCoin = ADsConfig.SubworldRewardVideoConfig.RewardCoin;
            } 
            else if (eventName.Equals(REWARD_BonusWord)) 
            {
                isHintReward = ADsConfig.BonusWordRewardVideoConfig.RewardHint;
                rewardCoin = ADsConfig.BonusWordRewardVideoConfig.RewardCoin;
            }
            else if (eventName.Equals(REWARD_WrongWord)) 
            {
                isHintReward = ADsConfig.WrongWordRewardVideoConfig.RewardHint;
                rewardCoin = ADsConfig.WrongWordRewardVideoConfig.RewardCoin;
                adData.WrongWordVideoShowTimesOneLevel++;
            }
        }
        
        // Every rewarded view counts toward the shared cycle limit and its placement tally; a null
        // eventName reaches the dictionary lookup there, which throws ArgumentNullException.
        adData.AddVideoShowTimes(eventName);
        StartCoroutine(RewardedVideoCoroutine(isHintReward, rewardCoin, eventName));
    }

    IEnumerator RewardedVideoCoroutine(bool isHintReward, int rewardCoin, string eventName)
    {
        yield return new WaitForSeconds(0.1f);
        // A hint reward is one normal hint; otherwise the configured coins are paid.
        if (isHintReward)
        {
            AppFacade.Instance.GetDataManager().SkillData.AddNormalHintCount(1);
        }
        else
        {
            AppFacade.Instance.GetDataManager().CurrencyData.CreditBalance(rewardCoin);
        }
        BetaLog.Log.Info(eventName + " rewarded - hint " + isHintReward + ", coins " + rewardCoin);
    }

    /**banner*/
    public bool IsBannerAvailable()
    {
        // A banner needs ads not removed and the current level at least BannerBeginLevel.
        if (AppFacade.Instance.GetDataManager().PlayerData.IsRemoveAd)
        {
            BetaLog.Log.Info ("banner invalid - ad removed");
            return false;
        }

        int level = AppFacade.Instance.GetDataManager().LevelData.currentLevel;
        if (level < ADsConfig.BannerBeginLevel)
        {
            BetaLog.Log.Info ("banner invalid - not reach level " + level + "/" + ADsConfig.BannerBeginLevel);
            return false;
        }
        return true;
    }

    /// <summary>
    /// GlobalEvents.ShowBanner (raised as the store and subscription dialogs close) brings the
    /// banner back only where IsBannerAvailable allows it.
    /// </summary>
    void OnShowBannerEvent()
    {
        if (IsBannerAvailable())
        {
            ShowBanner();
        }
    }

    public void ShowBanner()
    {
        // Only ad removal is checked here; the level rule lives in IsBannerAvailable.
        if (AppFacade.Instance.GetDataManager().PlayerData.IsRemoveAd) 
        {
            BetaLog.Log.Info ("ShowBanner - ad removed");
            return;
        }
        ADUtil.ShowBanner();
    }

    public void HideBanner()
    {
        ADUtil.HideBanner();
    }
    
    public int GetBannerHeight()
    {
        return ADUtil.GetBannerHeight();
    }
}
