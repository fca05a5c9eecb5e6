/*
 * Collects the keys the game stores preferences under, so every read and write of a setting goes
 * through one string. The stored value, not the field name, is the key, so renaming a field is
 * harmless but changing a value leaves data saved under the old key unread. Many values differ
 * from their field names, and some keys look alike yet differ in case or separators, so each one
 * should be used only through its field.
 */
using UnityEngine;

public class PrefKeys
{
	/// <summary>
	/// Stored under coins, not Currency; saved balances are found only through that exact text.
	/// </summary>
	public const string Currency = "coins";

	/// <summary>
	/// ABPurchase and ABCPurchase below are separate keys; their values differ by one letter.
	/// </summary>
	public const string ABPurchase = "ab_purchase";

	public const string ABCPurchase = "abc_purchase";

	public const string GroupPurchase = "group_purchase";

	public const string PromotionPopupProgress = "P_PopupProgress";

	public const string PromotionPopupTimes = "P_PopupTimes";

	public const string PromotionPopupTimesPerDay = "P_PopupTimesPerDay";

	/// <summary>
	/// Stored under LimitSaleBuyTime, without the word Last.
	/// </summary>
	public const string LimitSaleLastBuyTime = "LimitSaleBuyTime";

	public const string LimitSaleActiveTime = "LimitSaleActiveTime";

	public const string LimitSaleIsActive = "LimitSaleIsActive";

	public const string PurchasedItem = "PurchasedItem";

	public const string PurchasedHalfHoursHalfHint = "HalfHoursHalfHint";

	public const string PurchasedOneHoursHalfHint = "OneHoursHalfHint";

	public const string ShowNoAdsSale = "ShowNoAdsSale";

	public const string SubscriptionItem = "SubscriptionItem";

	/// <summary>
	/// A short value that says nothing by itself; the field name is its only readable label, as
	/// with the other short sub_ and pb_ keys.
	/// </summary>
	public const string SubscriptionActivityBegainTime = "sub_a_1";

	public const string SubscriptionActivityIsStart = "sub_a_2";

	public const string ClickShopItem = "ClickShopItem";

	public const string BuyItem = "buy_item";

	public const string CurrentChapter = "CurrentChapter";

	/// <summary>
	/// Not the same key as Current_Level below, whose value is current_level: the underscore alone
	/// keeps the two apart, so they never share saved data.
	/// </summary>
	public const string CurrentLevel = "CurrentLevel";

	public const string UnlockChapter = "UnlockChapter";

	public const string UnlockLevel = "UnlockLevel";

	public const string UnlockAbsLevel = "UnlockAbsLevel";

	/// <summary>
	/// Current_World, Current_Sub_World and Current_Level use lowercase snake_case values, while
	/// CurrentChapter and CurrentLevel above store under text equal to their field names.
	/// </summary>
	public const string Current_World = "current_world";

	public const string Current_Sub_World = "current_sub_world";

	public const string Current_Level = "current_level";

	public const string Daily_Index = "daily_index";

	public const string Unlocked_World = "unlocked_world";

	public const string Unlocked_Sub_World = "unlocked_sub_world";

	/// <summary>
	/// Separate from UnlockLevel above; the two values differ, so data under one is never read
	/// through the other.
	/// </summary>
	public const string Unlocked_Level = "unlocked_level";

	public const string Unlocked_Maplevel = "unlocked_maplevel";

	public const string Level_Progress = "level_progress";

	/// <summary>
	/// Starts with a capital D, while Level_Progress uses lowercase level_progress; the two keys
	/// are separate.
	/// </summary>
	public const string Daily_Level_Progress = "Daily_level_progress";

	public const string Daily_Level_Index = "Daily_level_index";

	/// <summary>
	/// Daily_Level_Save below stores under daily_level_save, separate from this level_save.
	/// </summary>
	public const string Level_Save = "level_save";

	public const string Daily_Level_Save = "daily_level_save";

	public const string Extra_Progress = "extra_progress";

	public const string Extra_Target = "extra_target";

	/// <summary>
	/// The value is total_extra_added even though the field says Target.
	/// </summary>
	public const string Total_Extra_Target = "total_extra_added";

	public const string DynamicLevel = "DynamicLevel";

	public const string IsDynamicLevel = "IsDynamicLevel";

	public const string LevelType = "LevelType";

	public const string AllPlayerScore = "All_PlayerScore";

	/// <summary>
	/// The value is Playerscore with a lowercase s; AllPlayerScore and PlayerScoreDaily use
	/// different text, so the three scores are stored apart.
	/// </summary>
	public const string PlayerScore = "Playerscore";

	public const string PlayerScoreDaily = "Playerscore_daily";

	public const string PlayerLastAllScore = "PlayerLastAllScore";

	public const string LifeCount = "LifeCount";

	public const string LatestLifeTime = "LatestLifeTime";

	public const string InfinityLifeStartTime = "InfinityLifeStartTime";

	public const string InfinityLifeDuration = "InfinityLifeDuration";

	public const string ButterFlyUnLockedLevel = "ButterFlyUnLockedLevel";

	public const string ButterFlyClaimedBoxIndex = "ButterFlyClaimedBoxIndex";

	public const string ButterFlyTotalUnLockedLevel = "ButterFlyTotalUnLockedLevel";

	/// <summary>
	/// Stored under LevelSaveData, separate from Level_Save above, whose value is level_save.
	/// </summary>
	public const string LevelSaveData = "LevelSaveData";

	public const string BonusWordSaveData = "BonusWordSaveData";

	/// <summary>
	/// Both login-time values contain Info and Pay, which the field names lack.
	/// </summary>
	public const string Player_Near_Login_Time = "Info_playernearloginPayTime";

	public const string Player_Near_Login_Time_Day = "Info_PlayernearloginPayTimeDay";

	public const string Player_Reset_PerDay_Time = "Player_Reset_PerDay_Time";

	public const string Player_CompleteLevel_PerDay = "player_complete_level_per_day";

	public const string Player_Login_Days = "player_login_days";

	/// <summary>
	/// The value is FirstInstallDay; InstallTime further down is a different key.
	/// </summary>
	public const string Player_Install_Day = "FirstInstallDay";

	/// <summary>
	/// Stored under info_playerOpenShopTimes, with a lowercase info unlike the login-time values
	/// above.
	/// </summary>
	public const string Player_Open_Shop_Times = "info_playerOpenShopTimes";

	public const string Player_Free = "Player_Free";

	public const string Player_isOldPlayer = "Player_isOldPlayer";

	public const string Player_SpecialOfferPopup = "Player_sop";

	/// <summary>
	/// Stored under Player_Languages_info_word, which shares little with the field name.
	/// </summary>
	public const string PlayerLanguage = "Player_Languages_info_word";

	/// <summary>
	/// Unlike its neighbours this is internal static readonly rather than public const: it is
	/// visible only inside its assembly and is read at run time instead of being copied into
	/// callers.
	/// </summary>
	internal static readonly string PrivacyPolicyShown = "PrivacyPolicyShown";

	public const string PlayerPreserve = "PlayerPreserve";

	public const string PlayerRateGame = "rate_game";

	public const string Player_Setting_Notification = "localnotification_enabled";

	/// <summary>
	/// Stored under downloadbackground in lowercase, without the Player_ prefix of its field.
	/// </summary>
	public const string Player_Downloadbackground = "downloadbackground";

	public const string Player_BuyAllItems = "Player_BuyAllItems";

	public const string Player_ClickAllItems = "Player_ClickAllItems";

	public const string Player_PayMoneyCount = "Player_PayMoneyCount";

	public const string Player_theLastPayProductID = "Player_theLastPayProductID";

	public const string Player_PlayerTag = "Player_PlayerTag";

	public const string Unlock_ExtraWord = "Unlock_ExtraWord";

	public const string PlayerPopFacebookPanelTimes = "PlayerPopFacebookPanelTimes";

	public const string PlayerTheLastPayTime = "PlayerTheLastPayTime";

	/// <summary>
	/// The value starts with a lowercase p, while the similar PlayerDistanceInTwoLogin value below
	/// starts with a capital.
	/// </summary>
	public const string PlayerDistanceInTwoPay = "playerDistanceInTwoPay";

	public const string PlayerDistanceInTwoLogin = "PlayerDistanceInTwoLogin";

	public const string PlayerMapDailyGuidIsShowed = "PlayerMapDailyGuidIsShowed";

	public const string PlayerOpenGameTimes = "PlayerOpenGameTimes";

	public const string PlayerFirstTag = "PlayerFirstTag";

	public const string PlayerHintDouble = "PlayerHintDouble";

	public const string PassLevelDayAverage = "passlevel_day_average";

	public const string GiveUpdateReward = "give_update_reward";

	public const string GiveUpdateReward_Version = "give_update_reward_version";

	public const string PlayerSubscription = "Player_Subscription";

	public const string PlayerWordGroup = "PlayerWordGroup";

	public const string PlayerGatherItmes = "PlayerGatherItmes";

	public const string PromoteDialogCloseTimes = "PromoteDialogCloseTimes";

	/// <summary>
	/// The value adds _Inbox_Rank to the field name.
	/// </summary>
	public const string PlayerRewardGifts = "PlayerRewardGifts_Inbox_Rank";

	public const string signCountKey = "signCountKey";

	/// <summary>
	/// Stored under Music_State; PlayerSfxIsOn and PlayerNotificationIsOn below follow the same
	/// State form.
	/// </summary>
	public const string PlayerMusicIsOn = "Music_State";

	public const string PlayerSfxIsOn = "Sfx_State";

	public const string PlayerNotificationIsOn = "Noti_State";

	public const string BonusTimes = "BonusTimes";

	public const string BonusMaxProgress = "BonusMaxProgress";

	public const string BonuscurrentProgress = "BonuscurrentProgress";

	public const string BonusLightTimes = "BonusLightTimes";

	public const string WordLibABconfig = "WordLibABconfig";

	public const string InstallTime = "InstallTime";

	/// <summary>
	/// Stored under shop_video_showtimes, unlike the field name.
	/// </summary>
	public const string RewardVideo_ShowTimes = "shop_video_showtimes";

	public const string Remove_Ads = "remove_ads";

	public const string Butterfly_RewardVideo_ShowTimes = "Butterfly_RewardVideo_ShowTimes";

	/// <summary>
	/// Stored under playinfo, which shares nothing with the field name.
	/// </summary>
	public const string DailyReward_UserGroup = "playinfo";

	public const string DailyReward_UserGroup_A = "A";

	public const string DailyReward_UserGroup_B = "B";

	public const string DailyReward_UserGroup_C = "C";

	public const string DailyReward_ClaimTime = "DailyRewardTime";

	public const string DailyReward_ShowState = "FirstDailyRewardShowState";

	public const string DailyReward_ShowState_NotShow = "cannot_show";

	public const string DailyReward_ShowState_NeedShow = "should_show";

	public const string DailyReward_ShowState_HaveShown = "shown";

	public const string ResetRewardVideoTime = "ResetRewardVideoTime";

	/// <summary>
	/// Stored under channel_organic although the field says ChannelGroup.
	/// </summary>
	public const string ChannelGroup = "channel_organic";

	public const string ChannelConversion = "channel_conversion";

	public const string AppsflyerAllData = "AppsflyerAllData";

	public const string FaceBookImageURL = "FaceBookImageURL";

	public const string NoviceGuidance_FirstLevel = "noviceguidance_firstlevel";

	public const string NoviceGuidance_SecondLevel = "noviceguidance_secondlevel";

	public const string NoviceGuidance_WithGroup = "noviceguidance_withingroup";

	public const string NoviceGuidance_FillBonus = "noviceguidance_fillbonus";

	public const string NoviceGuidance_GetBonusWordGuidance = "noviceguidance_getbonusword";

	public const string NoviceGuidance_ShopRemoveAd = "noviceguidance_shopremovead";

	public const string NoviceGuidance_NormalHint = "noviceguidance_normalhint";

	public const string NoviceGuidance_PickSpaceGuidance = "noviceguidance_pickspace";

	public const string NoviceGuidance_RevealsWordsGuidance = "noviceguidance_revealsword";

	public const string NoviceGuidance_LightningGuidance = "noviceguidance_lighting";

	public const string FireBaseFriendDictionary = "FireBaseFriendDictionary";

	public const string FireBaseFakeFriendDictionary = "FireBaseFakeFriendDictionary";

	/// <summary>
	/// Stored under PlayerFaceBookLogined, with a Player prefix the field name lacks.
	/// </summary>
	public const string FaceBookLogined = "PlayerFaceBookLogined";

	public const string FaceBookIDList = "FaceBookIDList";

	public const string FaceBookUserEmail = "FaceBookUserEmail";

	public const string FaceBookName = "FaceBookName";

	public const string FaceBookIsClaim = "FaceBookIsClaim";

	public const string PlayerIDFAID = "PlayerIDFAID";

	public const string PlayerDefaultImage = "PlayerDefaultImage";

	public const string PlayerPresRewardDataTime = "PlayerPresRewardDataTime";

	public const string PlayerPreviousScore = "PlayerPreviousScore";

	/// <summary>
	/// Stored under the short value PPLevel, unlike the other Player keys.
	/// </summary>
	public const string PlayerPreviousLevel = "PPLevel";

	public const string PlayerTempName = "PlayerTempName";

	public const string PlayerGetedRewardTimes = "PlayerGetedRewardTimes";

	public const string PlayerGetedRewardWeeks = "PlayerGetedRewardWeeks";

	public const string PlayerRefreshRewardTimes = "PlayerRefreshRewardTimes";

	public const string PlayerInitRankScore = "PlayerInitRankScore";

	public const string PlayerTaggingTagByAppsflyer = "PlayerTaggingTagByAppsflyer";

	public const string UserLevelConfigJson = "user_level_config_json";

	public const string SuperNetUrl = "SuperNetUrl";

	public const string IapNetUrl = "IapNetUrl";

	public const string PlayerDailySignClaimCount = "PlayerDailySignClaimCount";

	public const string PlayerLastDailySignClaimDate = "PlayerLastDailySignClaimDate";

	/// <summary>
	/// The value ends in Config, unlike the field, and differs from PlayerDailySignRoundData below.
	/// </summary>
	public const string PlayerDailySignRound = "PlayerDailySignRoundConfig";

	public const string PlayerDailySignPanelShowTimes = "PlayerDailySignPanelShowTimes";

	public const string PlayerDailySignRoundData = "PlayerDailySignRoundData";

	public const string PlayerActivityConfig = "PlayerActivityConfig";

	public const string ActivitysPlayerEverBeen = "ActivitysPlayerEverBeen";

	public const string NormalHintRemainCount = "normalhint_remain_count";

	/// <summary>
	/// Finger fields store under specifichint text and Word fields under multihint text; the same
	/// renaming runs through the half-time and cost keys below.
	/// </summary>
	public const string FingerHintRemainCount = "specifichint_remain_count";

	public const string WordHintRemainCount = "multihint_remain_count";

	public const string SuperHintRemainCount = "superhint_remain_count";

	/// <summary>
	/// Stores under hint_half_time without the word normal, while the other three half-time keys
	/// name their hint kind.
	/// </summary>
	public const string Normal_Hint_Half_Time = "hint_half_time";

	public const string FingerHint_Half_Time = "specifichint_half_time";

	public const string WordHint_Half_Time = "multihint_half_time";

	public const string SuperHint_Half_Time = "superhint_half_time";

	/// <summary>
	/// Stores under multihintunlock, with no underscore after multihint, unlike the remain-count,
	/// half-time and cost keys.
	/// </summary>
	public const string WordHint_Unlock = "multihintunlock";

	public const string PurchaseHintHalfTime = "PurchaseHintHalfTime";

	public const string WordHint_Cost = "multihint_cost";

	public const string FingerHint_Cost = "specifichint_cost";

	public const string NormalHint_Cost = "normalhint_cost";

	public const string SuperHint_Cost = "superhint_cost";

	/// <summary>
	/// Stored under multihintsubcount; its word order differs from the field name.
	/// </summary>
	public const string SubscriptionMultiHintCount = "multihintsubcount";

	public const string SubscriptionBeginTime = "sub_begin_time";

	public const string SubscriptionMultiHintBeginTime = "sub_multihint_begin_time";

	public const string PiggyBankCurrencyBalance = "pb_currency";

	public const string PiggyBankLevel = "pb_level";

	public const string PiggyBankShowingIap = "pb_s_iap";

	public const string PiggyBankActive = "pb_active";

	public const string PiggyBankAccountLevel = "pb_accountlevel";

	/// <summary>
	/// The value has a capital A inside, pb_accountAnimationlevel, so it must be used exactly as
	/// written.
	/// </summary>
	public const string PiggyBankAnimationLevel = "pb_accountAnimationlevel";

	/// <summary>
	/// pb_s_iaplist extends the pb_s_iap text of PiggyBankShowingIap; they are separate keys
	/// despite the shared start.
	/// </summary>
	public const string PiggyBankShowingIapList = "pb_s_iaplist";

	public const string PiggyBankClaimFreeTimes = "pb_c_1";

	public const string PiggyBankClaimTime = "pb_c_2";

	public const string PiggyBankBuyCount = "pb_c_3";

	public const string fiveRatedKey = "fiveRatedKey";

	public const string rateGiveCoin = "rateGiveCoin";

	public const string uFirstOpenApp = "uFirstOpenApp";

	public const string twoDayRetention = "twoDayRetention";

	public const string sevenDayRetention = "sevenDayRetention";

	public const string refreshDailyQuestTime = "refreshDailyQuestTime";

	public const string dailyQuestBackList = "dailyQuestBackList";

	public const string finishedDailyQuestNormals = "finishedDailyQuestNormals";

	public const string finishedDailyQuestSpecials = "finishedDailyQuestSpecials";

	public const string currentShowDailyQuest = "currentShowDailyQuest";

	/// <summary>
	/// Field name and value both read EventCurentItems as written; using the field keeps that
	/// spelling from being retyped.
	/// </summary>
	public const string EventCurentItems = "EventCurentItems";

	public const string EventItemQueue = "EventItemQueue";

	public const string EventItempos = "EventItempos";

	public const string EventItemRewardList = "EventItemRewardList";

	public const string mapSideQuestsFinished = "mapSideQuestsFinished";

	public const string mapSideQuestCurrentShow = "mapSideQuestCurrentShow";

	public const string mapQuestTypeJsonKeyMap = "mapQuestTypeJsonKeyMap";

	public const string EventQuestPlayerLastTime = "EventQuestPlayerLastTime";

	public const string BusinessConfigVersion = "BusinessConfigVersion";

	public const string LevelRewardData = "LevelRewardData";

	public const string LastLevelRewardLevel = "LastLevelRewardLevel";

	/// <summary>
	/// The last key; any new key needs a value no other field here uses, since two fields with one
	/// value would read and write the same stored entry.
	/// </summary>
	public const string LevelRewardDataValid = "LevelRewardDataValid";
}
