/// <summary>
/// Gives each game event one shared string name, so code that raises an event and code that listens
/// for it use the same field instead of typing the text. The string value, not the field name, is
/// what identifies an event, and several values differ from their field names. The class holds no
/// state beyond these strings. Every value is distinct, and that must stay true, since code that
/// sees only the string could not tell two equal values apart.
/// </summary>
public static class GlobalEvents
{
	/// <summary>
	/// The only const here: its text is copied into using code when that code is compiled and may
	/// appear in switch case labels, while the static readonly fields below are read at run time
	/// and cannot be used that way.
	/// </summary>
	public const string LevelWinDialogNext = "LevelWinDialogNext";

	/// <summary>
	/// The value is ServerJsonLoadSuccess, not the field name, so code matching the raw text must
	/// use that value.
	/// </summary>
	public static readonly string LoadServerJson = "ServerJsonLoadSuccess";

	/// <summary>
	/// The value is JsonLoadLocalFinish; its word order differs from the field name.
	/// </summary>
	public static readonly string LoadLocalJson = "JsonLoadLocalFinish";

	public static readonly string ConfirmVideo = "ConfirmVideo";

	public static readonly string CheckWord = "CheckWord";

	public static readonly string LimitSaleStart = "LimitSaleStart";

	public static readonly string LimitSaleEnd = "LimitSaleEnd";

	public static readonly string LimitSaleTagChange = "LimitSaleTagChange";

	/// <summary>
	/// The value carries an On prefix that the field name lacks; PurchaseFailed below does the
	/// same.
	/// </summary>
	public static readonly string PurchaseSuccessful = "OnPurchaseSuccessful";

	/// <summary>
	/// A separate event from PurchaseSuccessful with its own value, so listeners of one are not
	/// reached by the other.
	/// </summary>
	public static readonly string PurchaseSuccessful_And_InfoSaved = "PurchaseSuccessful_And_InfoSaved";

	public static readonly string PurchaseInitSuccessful = "PurchaseInitSuccessful";

	/// <summary>
	/// PurchaseInitFailer and PurchaseInitSuccessful have separate values, so code that needs
	/// either initialisation outcome must listen for both.
	/// </summary>
	public static readonly string PurchaseInitFailer = "PurchaseInitFailer";

	public static readonly string PurchaseFailed = "OnPurchaseFailed";

	public static readonly string LanguageChanged = "LanguageChanged";

	public static readonly string MainSceneNextLevel = "MainSceneNextLevel";

	public static readonly string MainSceneFinished = "MainSceneFinished";

	public static readonly string GameLevelWin = "GameLevelWin";

	public static readonly string ChannelAdInfoDownload = "ChannelAdInfoDownload";

	public static readonly string BackgroundChanged = "BackgroundChanged";

	public static readonly string BackgroundReset = "BackgroundReset";

	public static readonly string BlurEffect = "BlurEffect";

	public static readonly string PlayerScoreChanged = "PlayerScoreChanged";

	public static readonly string MapAlphaChange = "MapAlphaChange";

	public static readonly string FacebookInviteFriendData = "FacebookInviteFriendData";

	public static readonly string SubWorldChanged = "SubWorldChanged";

	public static readonly string FaceBookLoginedSuccessful = "FaceBookLoginedSuccessful";

	/// <summary>
	/// Distinct from FaceBookLoginedSuccessful above and FaceBookUserInfoLoaded below; each of the
	/// three has its own value.
	/// </summary>
	public static readonly string FaceBookLoginedAndInfoLoadedSuccessful = "FaceBookLoginedAndInfoLoadedSuccessful";

	public static readonly string FaceBookNeedRefreshGift = "FaceBookNeedRefreshGift";

	public static readonly string LineDrawerShow = "LineDrawerShow";

	public static readonly string ShopCoinAniPack = "ShopCoinAniPack";

	public static readonly string ExitSpecificHintStatus = "ExitSpecificHintStatus";

	public static readonly string DataManagerInitFinish = "DataManagerInitFinish";

	public static readonly string DialogOverlayShow = "DialogOverlayShow";

	public static readonly string DialogOverlayHide = "DialogOverlayHide";

	public static readonly string PlayTagChange = "PlayTagChange";

	public static readonly string NetDataLoadSuccess = "NetDataLoadSuccess";

	public static readonly string NetDataLoadFail = "NetDataLoadFail";

	public static readonly string RemoveAd = "RemoveAd";

	public static readonly string ClaimCoinDialogClose = "ClaimCoinDialogClose";

	public static readonly string ActivitysRewardDialogClose = "ActivitysRewardDialogClose";

	public static readonly string MapSceneDailyShow = "MapSceneDailyShow";

	public static readonly string FaceBookUserInfoLoaded = "FaceBookUserInfoLoaded";

	public static readonly string ComboScoreAdded = "ComboScoreAdded";

	public static readonly string ClaimBonusWordReward = "ClaimBonusWordReward";

	public static readonly string LifeCountChange = "LifeCountChange";

	public static readonly string SettingPanelBottomButtonClick = "SettingPanelBottomButtonClick";

	public static readonly string NewSceneIsLoaded = "NewSceneIsLoaded";

	public static readonly string BlankAreaClick = "BlankAreaClick";

	public static readonly string ABWordLibLoadFinished = "ABWordLibLoadFinished";

	public static readonly string CloseWorldItemAni = "CloseWorldItemAni";

	public static readonly string RubyBalanceSet = "RubyBalanceSet";

	public static readonly string OnHideScoreSlide = "OnHideScoreSlide";

	public static readonly string OnSettingSlideShow = "OnSettingSlideShow";

	public static readonly string PassLevelItemShake = "PassLevelItemShake";

	public static readonly string ComboStateShow = "ComboStateShow";

	public static readonly string LeaveGameCanvas = "LeaveGameCanvas";

	/// <summary>
	/// Separate from LevelWinDialogNext and LevelWinDialogShow: all three values differ, so raising
	/// one never reaches listeners of the others.
	/// </summary>
	public static readonly string WinDialogNextClick = "WinDialogNextClick";

	public static readonly string ReadyUnlockNewSubword = "ReadyUnlockNewSubword";

	public static readonly string UnlockNewSubword = "UnlockNewSubword";

	public static readonly string StartAppLoading = "StartAppLoading";

	public static readonly string StartSpine = "StartSpine";

	public static readonly string MapCurrentLevelVisible = "MapCurrentLevelVisible";

	public static readonly string MapPanelAnim = "MapPanelAnim";

	public static readonly string ReadyAddCoin = "ReadyAddCoin";

	public static readonly string AddCoinFinished = "AddCoinFinished";

	/// <summary>
	/// One of two values written all in lowercase, the other being SelectACell below; any code
	/// comparing event names by literal text must use this exact casing.
	/// </summary>
	public static readonly string NoviceGuidance = "noviceguidance";

	public static readonly string SelectACell = "selectacell";

	public static readonly string HideSkills = "HideSkills";

	public static readonly string AddHintHalfTime = "AddHintHalfTime";

	/// <summary>
	/// The value says Specific where the field says Finger; AddFingerHintCount below follows the
	/// same pattern.
	/// </summary>
	public static readonly string AddFingerHintHalfTime = "AddSpecificHintHalfTime";

	public static readonly string AddMultiHintHalfTime = "AddMultiHintHalfTime";

	public static readonly string AddNormalHintCount = "AddNormalHintCount";

	public static readonly string AddFingerHintCount = "AddSpecificHintCount";

	/// <summary>
	/// The value says Multi where the field says Word, so the event text is AddMultiHintCount.
	/// </summary>
	public static readonly string AddWordHintCount = "AddMultiHintCount";

	public static readonly string AddSuperHintCount = "AddSuperHintCount";

	public static readonly string SubscriptionBeginTimer = "SubscriptionBeginTimer";

	/// <summary>
	/// The request-success, request-fail and local-init events for business config each have their
	/// own value, so code that must react to any of them has to listen for all three.
	/// </summary>
	public static readonly string BusinessConfigDataRequestSuccess = "BusinessConfigDataRequestSuccess";

	public static readonly string BusinessConfigDataRequestFail = "BusinessConfigDataRequestFail";

	public static readonly string BusinessConfigDataLocalInit = "BusinessConfigDataLocalInit";

	public static readonly string ShowPromoteDialog = "ShowPromoteDialog";

	public static readonly string RewardVideoAvailabilityChanged = "RewardVideoAvailabilityChanged";

	public static readonly string PurchaseRecordChanged = "PurchaseRecordChanged";

	/// <summary>
	/// Distinct from NetDataLoadSuccess above; the Iap prefix is part of the value.
	/// </summary>
	public static readonly string IapNetDataLoadSuccess = "IapNetDataLoadSuccess";

	public static readonly string IapNetDataLoadFail = "IapNetDataLoadFail";

	public static readonly string ActivityConfigLoadFinish = "ActivityConfigLoadFinish";

	public static readonly string ServerTimeGetFinished = "ServerTimeGetFinished";

	public static readonly string DailySignClaimClicked = "DailySignClaimClicked";

	public static readonly string DailySignMustClaim = "DailySignMustClaim";

	public static readonly string DailySignStateChanged = "DailySignStateChanged";

	public static readonly string DailySignParticleSystemVisible = "DailySignParticleSystemVisible";

	public static readonly string SliderEventState = "SliderEventState";

	public static readonly string ReflashTips = "ReflashTips";

	public static readonly string ActivityPanelShow = "ActivityPanelShow";

	public static readonly string ActivityPanelShowRubyState = "ActivityPanelShowRubyState";

	public static readonly string ShowBanner = "ShowBanner";

	public static readonly string HideBanner = "HideBanner";

	public static readonly string RewardVideoRunOutOf = "RewardVideoRunOutOf";

	public static readonly string SignFinished = "SignFinished";

	public static readonly string NotiToggleChanged = "NotiToggleChanged";

	public static readonly string PiggyBankFinish = "PiggyBankFinish";

	public static readonly string PiggyBankClaim = "PiggyBankClaim";

	public static readonly string FirebaseInitSuccess = "FirebaseInitSuccess";

	public static readonly string PassLevelRewardConfigDataInit = "PassLevelRewardConfigDataInit";

	public static readonly string LevelWinDialogShow = "LevelWinDialogShow";

	public static readonly string LoadingScene = "LoadingScene";

	/// <summary>
	/// Same text as its field name; PrefKeys.PurchaseHintHalfTime is a separate stored key, not
	/// this event.
	/// </summary>
	public static readonly string PurchaseHint = "PurchaseHint";
}
