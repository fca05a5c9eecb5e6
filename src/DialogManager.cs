/*
 * Two enums: DialogType lists every dialog the game can open, and DialogShow lists the placement
 * modes available when a dialog is shown.
 */
using UnityEngine;


public enum DialogType
{
    /// <summary>
    /// Members are numbered implicitly from 0 in declaration order, so inserting or reordering
    /// members changes the numbers of those after it.
    /// </summary>
    Shop,
    HowtoPlay,
    ExtraWord,
    Rate,
    RewardVideoDialog,
    FbLoginSuccess,
    FbLoginFail,
    SettingDialog,
    ShopSuccessDialog,
    LimitSale,
    RateGift,
    SubscriptionDialog,
    SubscriptionPrivilegeDialog,
    SubscriptionSuccessDialog,
    ShopPiggyBankDialog,
    ShopAccountSuccessDialog,
    PiggyBankAccountDialog,
    PromoteSmallDialog,
    PromoteLargeDialog,
    HelpDialog,
    PushDialog,
    PushDisAbleDialog,
    PushContinueDialog,
    SyncServerProgressDialog,
    SyncServerTipsDialog,
    WinDialog,
    LevelRewardDialog,
    BonusDialog,
    FbLoginTipDialog,
    PrivacyPolicyDialog,
    ConsoleDialog,
    CommingSoonDialog,
    AnswerDialog,
    QuitDialog,
}

public enum DialogShow
{
	/// <summary>
	/// Only the first value is pinned to 0. The rest follow in order, QUEUE 1 through STACK_CURRENT
	/// 4.
	/// </summary>
	REPLACE_CURRENT = 0,
	QUEUE,
	SHOW_PREVIOUS,
	OVER_CURRENT,
	STACK_CURRENT,
}
