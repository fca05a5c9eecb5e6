/*
 * Turns game actions into analytics reports, mostly through GameAnalytics.LogEvent and
 * LogEventWithParameters, with a few calls to GameAnalytics.LogFirebase. Most methods read live
 * values from the data manager returned by AppFacade.Instance.GetDataManager() and pack them into
 * a string-to-string dictionary. Because values are read at the moment of the call, callers should
 * update balances, levels and tags before calling the matching report. Several methods fire only
 * once by storing a UPlayerPrefs flag before logging. PurchaseSuccess also writes back into shared
 * process data. The last method instead posts a JSON error record as a form through the download
 * manager.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using Facebook.Unity;
using UnityEngine.Purchasing;
using Com.Beta.SDK;
using BetaLog;
using Newtonsoft.Json.Linq;

/// <summary>
/// Every member is static and reached directly by name. Each report that chains through
/// AppFacade.Instance.GetDataManager() needs the facade and its data manager to be set up first.
/// </summary>
public static class ReportDataManager
{
	static EventHandlerHTTPString onReportExceptionSucc;
	static EventHandlerOnError onReportExceptionFail;


	#region 支付成功
	/// <summary>
	/// 第一次支付成功
	/// </summary>
	public static void FirstPaySuccess(IapItem item)
	{
		// First-purchase report. The product id has the store prefix removed. remaincoins is the
		// current balance minus the item's coins: a balance of 1200 with productCoins 1000 reports
		// 200. The pairs and the abslevel and Installdays report types go to
		// BaseReportData.Instance.GetreportDictionary, and its returned dictionary is what gets
		// logged.
		GameAnalytics.LogEventWithParameters("FirstPayItem",
			BaseReportData.Instance.GetreportDictionary(new Dictionary<string, string>
				                                                () {
					{"iapType",item.productId.Replace("com.games.wordswitch.ios.en.", string.Empty)},
					{"remaincoins",(AppFacade.Instance.GetDataManager().CurrencyData.CurrentBalance - item.productCoins).ToString()}
				},
			                                                                              ReportType.abslevel,
			                                                                              ReportType.Installdays)
		);

		// Second event for the same purchase. It adds the shop-open count, consecutive login days,
		// item click count and levels passed on days 1 and 2. usehint_avg is total hints divided
		// by total login days in float arithmetic, so 9 hints over 4 days gives 2.25. With zero
		// login days the float division yields Infinity or NaN instead of throwing.
		GameAnalytics.LogEventWithParameters("shop_free_change_pay",
			BaseReportData.Instance.GetreportDictionary(new Dictionary<string, string>
				                                                () {
					{"iapType",item.productId.Replace("com.games.wordswitch.ios.en.", string.Empty)},
					{"remaincoins",(AppFacade.Instance.GetDataManager().CurrencyData.CurrentBalance - item.productCoins).ToString()},
					{"openshop_num",AppFacade.Instance.GetDataManager().PlayerData.OpenShopTimes.ToString()},
					{"login_continue_day",AppFacade.Instance.GetDataManager().localInfo.GetContinueLoginDays().ToString()},
					{"shop_iap_btn",AppFacade.Instance.GetDataManager().BusinessBehaviorData.PlayerClickItemTimes.ToString()},
					{"passlevel_day1",AppFacade.Instance.GetDataManager().localInfo.GetDayPlayerPassLevel(1).ToString()},
					{"passlevel_day2",AppFacade.Instance.GetDataManager().localInfo.GetDayPlayerPassLevel(2).ToString()},
					                { "usehint_avg",(AppFacade.Instance.GetDataManager().localInfo.GetTotalHintUse() / (float)AppFacade.Instance.GetDataManager().localInfo.GetTotalLoginDays()).ToString()}
				},
			                                                                              ReportType.abslevel,
			                                                                              ReportType.Installdays)
		);

	}
	/// <summary>
	/// 任意支付成功
	/// </summary>
	public static void PurchaseSuccess(IapItem item)
	{
		//记录购买消耗钻石前的价格

		var purchaseCoinBeforPrice = AppFacade.Instance.GetDataManager().CurrencyData.CurrentBalance - item.productCoins;

		// Current value of the player's total spend counter, converted to text.
		var CostAllMoneyNums = AppFacade.Instance.GetDataManager().BusinessBehaviorData.PlayerCostAllMoneyNums.ToString();
		// Appends that value plus a semicolon to BuyiapCostMax, adding one entry per call. An
		// empty string becomes "3;" and then "3;5;". Calling this twice for one purchase stores
		// the entry twice.
		AppFacade.Instance.GetDataManager().ProcessData.BuyiapCostMax = AppFacade.Instance.GetDataManager().ProcessData.BuyiapCostMax + CostAllMoneyNums + ";";

		// Logs buyiap with the balance-minus-item-coins figure from above. Besides the two report
		// types used by FirstPaySuccess, it also passes maxpay and playerTag to
		// GetreportDictionary.
		GameAnalytics.LogEventWithParameters("buyiap", BaseReportData.Instance.GetreportDictionary(new Dictionary<string, string>
				                                                () {
					{"iapType",item.productId.Replace("com.games.wordswitch.ios.en.", string.Empty)},
					{"remaincoins",purchaseCoinBeforPrice.ToString()}
				},
			                                                                              ReportType.abslevel,
			                                                                              ReportType.Installdays,
			                                                                              ReportType.maxpay,
			                                                                              ReportType.playerTag));

	}
	#endregion

	#region 游戏流程
	/// <summary>
	/// 点击开始游戏按钮
	/// </summary>
	public static void PlayClickPlayButton()
	{
		// Parameterless event; nothing is read from the data manager.
		GameAnalytics.LogEvent("home_btn_play");
	}
	#endregion

	#region 留存
	/// <summary>
	/// The bool is sent as "True" or "False", because bool.ToString capitalises its result.
	/// </summary>
	public static void system_backtogame(bool focus)
	{
		GameAnalytics.LogEventWithParameters("system_backtogame", new Dictionary<string, string>
			                                                () {
				{"focus",focus.ToString()}
			});
	}

	#endregion
	#region Rate
	//Rate
	public static void RatePopup()
	{
		// Rate popup and rate click are plain named events with no parameters.
		GameAnalytics.LogEvent("system_rate_popup");
	}

	public static void ClickRate()
	{
		GameAnalytics.LogEvent("system_rate_click");
	}
	#endregion

	#region FB
	//FB
	public static void FB_popup()
	{
		GameAnalytics.LogEvent("system_fb_popup");
	}

	public static void FB_button_click(string position)
	{
		// position is passed through exactly as the caller gives it and is the only parameter.
		GameAnalytics.LogEventWithParameters("system_fb_btn_login", new Dictionary<string, string>
			                                                () {
				{"position",position}
			});
	}

	public static void FB_login_success()
	{
		GameAnalytics.LogEvent("system_fb_loginseccess");
	}


	public static void FB_first_login()
	{
		GameAnalytics.LogEvent("system_fb_firstlogin_gift");
	}
	#endregion

	#region LocalNotice
	//TeachFirstOpen
	public static void teach_firstopen()
	{
		// Fires at most once while the stored flag persists. The flag is written before the event,
		// so later calls skip logging even if this first log call did not get through.
		if (!UPlayerPrefs.GetBool("teach_firstopen", false))
		{
			UPlayerPrefs.SetBool("teach_firstopen", true);
			GameAnalytics.LogEvent("teach_firstopen");
		}
	}
	public static void teach_home_loaded_start()
	{
		// Same write-flag-then-log guard as teach_firstopen. It uses its own key, so each tutorial
		// step is counted once, independently of the others.
		if (!UPlayerPrefs.GetBool("teach_home_loaded_start", false))
		{
			UPlayerPrefs.SetBool("teach_home_loaded_start", true);
			GameAnalytics.LogEvent("teach_home_loaded_start");
		}
	}

	public static void teach_home_loaded_end()
	{
		if (!UPlayerPrefs.GetBool("teach_home_loaded_end", false))
		{
			UPlayerPrefs.SetBool("teach_home_loaded_end", true);
			GameAnalytics.LogEvent("teach_home_loaded_end");
		}
	}
	//Local_Notice_Send
	public static void Local_notice_send()
	{
		GameAnalytics.LogEvent("system_local_notice_send");
	}
	//LocalNoticeWordsType
	public static void Words_type_new(string wordVersion)
	{
		// wordVersion comes from the caller. word_type is the stored WordLibABconfig value, or
		// "default" when nothing is stored.
		GameAnalytics.LogEventWithParameters("system_words_type_new", new Dictionary<string, string>
			                                                () {
				{"word_version",wordVersion},
				{"word_type",UPlayerPrefs.GetString("WordLibABconfig", "default")}
			});
	}
	//LocalNoticeWordsWeight
	public static void Words_group_new()
	{
		// Reports only when an AssetBundleManager is registered; otherwise nothing is logged. The
		// manager is looked up a second time inside the dictionary to read its word version,
		// whereas Words_type_new takes the version as an argument.
		if (AppFacade.Instance.GetManager<AssetBundleManager>("AssetBundleManager") != null)
		{
			GameAnalytics.LogEventWithParameters("system_words_group_new", new Dictionary<string, string>
				                                                () {
					{"word_version",AppFacade.Instance.GetManager<AssetBundleManager>("AssetBundleManager").GetWordVersion()},
					{"word_type",UPlayerPrefs.GetString("WordLibABconfig", "default")}
				});
		}

	}
	//Click LocalNotification and open app
	public static void LocalNoticeClick()
	{
		GameAnalytics.LogEvent("system_userClickLocalNoti");
	}
	#endregion

	#region 商店相关

	/// <summary>
	/// 点击商店按钮
	/// </summary>
	public static void Shop_btn()
	{
		GameAnalytics.LogEvent("shop_btn");
	}

	/// <summary>
	/// 购买某商品的按钮被点击
	/// </summary>
	public static void Shop_btn_click(string productID)
	{
		// The shop events here carry the same context: the player tag as campaign, the shop group
		// id, install days and the highest unlocked absolute level, all read at call time.
		GameAnalytics.LogEventWithParameters("shop_btn_click", new Dictionary<string, string>
			                                                () {
				{"campaign",AppFacade.Instance.GetDataManager().BusinessBehaviorData.PlayerTag},
				{"storeid",AppFacade.Instance.GetDataManager().ShopData.GroupId},
				{"productid",productID},
				{"installdays",AppFacade.Instance.GetDataManager().localInfo.GetinstallDays().ToString()},
				{"unlocklevel",AppFacade.Instance.GetDataManager().LevelData.unlockAbsLevel.ToString()}

			});
	}
	/// <summary>
	/// 商店支付完成
	/// </summary>
	/// <param name="productID">Product I.</param>
	public static void Shop_success(string productID)
	{
		// Completion event with the same context as Shop_btn_click. The price-tier event and the
		// first-payment event follow it.
		GameAnalytics.LogEventWithParameters("shop_success", new Dictionary<string, string>
			                                                () {
				{"campaign",AppFacade.Instance.GetDataManager().BusinessBehaviorData.PlayerTag},
				{"storeid",AppFacade.Instance.GetDataManager().ShopData.GroupId},
				{"productid",productID},
				{"installdays",AppFacade.Instance.GetDataManager().localInfo.GetinstallDays().ToString()},
				{"unlocklevel",AppFacade.Instance.GetDataManager().LevelData.unlockAbsLevel.ToString()}

			});

		// Buckets the price into a tier used in the LogFirebase event name. Up to 10 gives
		// Purchase10, above 10 up to 20 gives Purchase20, above 20 up to 30 gives Purchase30, and
		// above 30 gives Purchase50. For example, 14.99 becomes Purchase20.
		float price = AppFacade.Instance.GetDataManager().BusinessBehaviorData.GetPrice(productID);
		// The starting value also covers a price that no branch matches, such as NaN, where every
		// comparison is false.
		int localPrice = 10;
		if (price <= 10)
		{
			localPrice = 10;
		} else if (price > 10 && price <= 20)
		{
			localPrice = 20;
		} else if (price > 20 && price <= 30)
		{
			localPrice = 30;
		} else if (price > 30)
		{
			localPrice = 50;
		}
		GameAnalytics.LogFirebase("Purchase" + localPrice, null);
		// First-payment guard: the PlayerHasPay flag is set before logging, so shop_firstPayItem
		// is sent once here. Unlike FirstPaySuccess and PurchaseSuccess, remaincoins here is the
		// raw current balance, with nothing subtracted.
		if (!UPlayerPrefs.GetBool("PlayerHasPay", false))
		{
			UPlayerPrefs.SetBool("PlayerHasPay", true);
			GameAnalytics.LogEventWithParameters("shop_firstPayItem", new Dictionary<string, string>
				                                                () {
					{"campaign",AppFacade.Instance.GetDataManager().BusinessBehaviorData.PlayerTag},
					{"storeid",AppFacade.Instance.GetDataManager().ShopData.GroupId},
					{"productid",productID},
					{"installdays",AppFacade.Instance.GetDataManager().localInfo.GetinstallDays().ToString()},
					{"unlocklevel",AppFacade.Instance.GetDataManager().LevelData.unlockAbsLevel.ToString()},
					{"remaincoins",AppFacade.Instance.GetDataManager().CurrencyData.CurrentBalance.ToString()}
				});
		}



	}
	/// <summary>
	/// 弹出
	/// </summary>
	public static void shop_specialoffer_popup()
	{
		// campaign is the player's tag. shop_group sends the same single-field payload under
		// another event name.
		GameAnalytics.LogEventWithParameters("shop_specialoffer_popup", new Dictionary<string, string>
			                                                () {
				{"campaign",AppFacade.Instance.GetDataManager().BusinessBehaviorData.PlayerTag}
			});
	}
	/// <summary>
	/// 弹出
	/// </summary>
	public static void shop_group()
	{
		GameAnalytics.LogEventWithParameters("shop_group", new Dictionary<string, string>
			                                                () {
				{"campaign",AppFacade.Instance.GetDataManager().BusinessBehaviorData.PlayerTag}
			});
	}
	/// <summary>
	/// 购买按钮点击
	/// </summary>
	public static void shop_specialoffer_btn_click()
	{
		GameAnalytics.LogEvent("shop_specialoffer_btn_click");

	}
	/// <summary>
	/// 购买完成弹窗——弹窗次数记录
	/// </summary>
	/// <param name="productID">Product I.</param>
	public static void shop_iapsuccess_popup(string productID)
	{
		// iapType here is the full product id as given, without the prefix stripping done in the
		// purchase reports.
		GameAnalytics.LogEventWithParameters("shop_iapsuccess_popup", new Dictionary<string, string>
			                                                () {
				{"iapType",productID}
			});
	}
	/// <summary>
	/// 无钻石提示
	/// </summary>
	public static void shop_firstnocoin()
	{
		// The guard checks whether the key exists, not what it holds; the stored 0 is not read
		// here. The level sent is the highest unlocked level at the first call.
		if (!UPlayerPrefs.HasKey("shop_firstnocoin"))
		{
			UPlayerPrefs.SetInt("shop_firstnocoin", 0);
			GameAnalytics.LogEventWithParameters("shop_firstnocoin", new Dictionary<string, string>
				                                                () {
					{"abslevel",AppFacade.Instance.GetDataManager().LevelData.unlockAbsLevel.ToString()}
				});
		}

	}
	/// <summary>
	/// 首次购买
	/// </summary>
	public static void shop_firstPayItem()
	{
		// Parameterless variant. Shop_success sends its own shop_firstPayItem with parameters, so
		// calling both produces two events with this name.
		GameAnalytics.LogEvent("shop_firstPayItem");
	}
	/// <summary>
	/// 付费行为——首次用户是否付费（大R付费比例）
	/// </summary>
	public static void shop_user_active()
	{
		// usergroup is "Pay" when total spend is above zero and "free" otherwise, so a zero or
		// negative total counts as free.
		GameAnalytics.LogEventWithParameters("shop_user_active", new Dictionary<string, string>
			                                                () {
				{"abslevel",AppFacade.Instance.GetDataManager().LevelData.unlockAbsLevel.ToString()},
				{"usergroup",AppFacade.Instance.GetDataManager().BusinessBehaviorData.PlayerCostAllMoneyNums>0?"Pay":"free"},
				{"campaign",AppFacade.Instance.GetDataManager().BusinessBehaviorData.PlayerTag}
			});
		// Whole days since install, computed in local time and truncated by the int cast: anything
		// from 2.0 to 2.99 days gives 2 and sends D2retention. There is no once-only guard, so
		// each call in that window sends it again. The check for 7 below works the same way.
		if ((int)(System.DateTime.Now.Subtract(AppFacade.Instance.GetDataManager().localInfo.InstallDateTime)).TotalDays == 2)
		{
			GameAnalytics.LogFirebase("D2retention", null);
		}
		if ((int)(System.DateTime.Now.Subtract(AppFacade.Instance.GetDataManager().localInfo.InstallDateTime)).TotalDays == 7)
		{
			GameAnalytics.LogFirebase("D7retention", null);
		}
	}
	/// <summary>
	/// Appsflyer收据校验成功
	/// </summary>
	public static void shop_appsflyer_validate_receipt_success()
	{
		// Receipt check results are plain events; the outcome is only in the event name.
		GameAnalytics.LogEvent("shop_appsflyer_validate_receipt_success");
	}
	/// <summary>
	/// Appsflyer收据校验失败
	/// </summary>
	public static void shop_appsflyer_validate_receipt_fail()
	{
		GameAnalytics.LogEvent("shop_appsflyer_validate_receipt_fail");
	}
	/// <summary>
	/// 免费-首次用户类型
	/// </summary>
	public static void shop_user_type()
	{
		// firstType comes from FirstTag. shop_user_type_change sends the identical payload, so the
		// only difference between the two is the event name the caller picks.
		GameAnalytics.LogEventWithParameters("shop_user_type", new Dictionary<string, string>
			                                                () {
				{"abslevel",AppFacade.Instance.GetDataManager().LevelData.unlockAbsLevel.ToString()},
				{"firstType",AppFacade.Instance.GetDataManager().BusinessBehaviorData.FirstTag},
				{"campaign",AppFacade.Instance.GetDataManager().BusinessBehaviorData.PlayerTag}
			});
	}
	/// <summary>
	/// 商店类型切换
	/// </summary>
	public static void shop_user_type_change()
	{
		GameAnalytics.LogEventWithParameters("shop_user_type_change", new Dictionary<string, string>
			                                                () {
				{"abslevel",AppFacade.Instance.GetDataManager().LevelData.unlockAbsLevel.ToString()},
				{"firstType",AppFacade.Instance.GetDataManager().BusinessBehaviorData.FirstTag},
				{"campaign",AppFacade.Instance.GetDataManager().BusinessBehaviorData.PlayerTag}
			});
	}
	#endregion
	#region 新增内购失败事件
	public static void shop_initialize_start()
	{  

		// Also reached through IapBeginInit, which sends a second start event of its own.
		GameAnalytics.LogEvent("shop_initialize_start");
	}
	public static void shop_initialize_failed()
	{
		GameAnalytics.LogEvent("shop_initialize_failed");
	}
	/// <summary>
	/// 不能前往商店购买的弹窗——记录玩家剩余金币
	/// </summary>
	/// <param name="coins">Coins.</param>
	public static void ShopRemainCoins(int coins)
	{
		// coins is the caller's figure, not the live balance, so the report shows whatever the
		// popup was given.
		GameAnalytics.LogEventWithParameters("shop_remaincoins", new Dictionary<string, string>
			                                                () {
				{"remaincoins",coins.ToString()},
			});
	}
	/// <summary>
	/// 商店弹窗驻留时间——记录驻留时间。
	/// </summary>
	/// <param name="seconds">Seconds.</param>
	public static void ShopResidence(int seconds)
	{
		// seconds arrives as an int; any rounding of the stay time happens in the caller.
		GameAnalytics.LogEventWithParameters("shop_residence", new Dictionary<string, string>
			                                                () {
				{"residence_time",seconds.ToString()},
			});
	}
	/// <summary>
	/// 任意报告事件
	/// </summary>
	/// <param name="eventName">Event name.</param>
	public static void ReportAEvent(string eventName)
	{
		// Passes any name straight through with no parameters.
		GameAnalytics.LogEvent(eventName);
	}

	public static void BuyFailedNotInitialized(string productid)
	{
		// The purchase and restore reports below share one payload: shop group id, player tag,
		// highest unlocked level and install days. Here install days is the raw fractional
		// TotalDays text, so 1 day 12 hours gives "1.5". This is not the GetinstallDays value used
		// by the shop events above, and double.ToString follows the current culture's decimal
		// separator.
		string groupid = AppFacade.Instance.GetDataManager().ShopData.GroupId;
		string installdays = ((System.DateTime.Now).Subtract(AppFacade.Instance.GetDataManager().localInfo.InstallDateTime)).TotalDays.ToString();
		GameAnalytics.LogEventWithParameters("shop_fail_not_init", new Dictionary<string, string>
			                                                () {
				{"itemid",productid},
				{"tag",AppFacade.Instance.GetDataManager().BusinessBehaviorData.PlayerTag},
				{"storeid",groupid},
				{"abslevel",AppFacade.Instance.GetDataManager().LevelData.unlockAbsLevel.ToString()},
				{"installdays",installdays}
			});
	}

	public static void BuyFailedNotAvailableToPurchase(string productid)
	{
		// Same payload as BuyFailedNotInitialized, under the not-available event name.
		string groupid = AppFacade.Instance.GetDataManager().ShopData.GroupId;
		string installdays = ((System.DateTime.Now).Subtract(AppFacade.Instance.GetDataManager().localInfo.InstallDateTime)).TotalDays.ToString();
		GameAnalytics.LogEventWithParameters("shop_fail_not_available", new Dictionary<string, string>
			                                                () {
				{"itemid",productid},
				{"tag",AppFacade.Instance.GetDataManager().BusinessBehaviorData.PlayerTag},
				{"storeid",groupid},
				{"abslevel",AppFacade.Instance.GetDataManager().LevelData.unlockAbsLevel.ToString()},
				{"installdays",installdays}
			});
	}

	public static void BuyStartUnityIap(string productid)
	{
		// Sent when a Unity IAP purchase is started, with the same payload as the failure reports.
		string groupid = AppFacade.Instance.GetDataManager().ShopData.GroupId;
		string installdays = ((System.DateTime.Now).Subtract(AppFacade.Instance.GetDataManager().localInfo.InstallDateTime)).TotalDays.ToString();
		GameAnalytics.LogEventWithParameters("shop_start_unityiap", new Dictionary<string, string>
			                                                () {
				{"itemid",productid},
				{"tag",AppFacade.Instance.GetDataManager().BusinessBehaviorData.PlayerTag},
				{"storeid",groupid},
				{"abslevel",AppFacade.Instance.GetDataManager().LevelData.unlockAbsLevel.ToString()},
				{"installdays",installdays}
			});
	}

	public static void RestoreFailNotInitilized()
	{
		// Restore reports use the shared payload without any item id.
		string groupid = AppFacade.Instance.GetDataManager().ShopData.GroupId;
		string installdays = ((System.DateTime.Now).Subtract(AppFacade.Instance.GetDataManager().localInfo.InstallDateTime)).TotalDays.ToString();
		GameAnalytics.LogEventWithParameters("shop_restore_not_init", new Dictionary<string, string>
			                                                () {
				{"tag",AppFacade.Instance.GetDataManager().BusinessBehaviorData.PlayerTag},
				{"storeid",groupid},
				{"abslevel",AppFacade.Instance.GetDataManager().LevelData.unlockAbsLevel.ToString()},
				{"installdays",installdays}
			});
	}
	public static void RestoreStart()
	{
		string groupid = AppFacade.Instance.GetDataManager().ShopData.GroupId;
		string installdays = ((System.DateTime.Now).Subtract(AppFacade.Instance.GetDataManager().localInfo.InstallDateTime)).TotalDays.ToString();
		GameAnalytics.LogEventWithParameters("shop_restore_start", new Dictionary<string, string>
			                                                () {

				{"tag",AppFacade.Instance.GetDataManager().BusinessBehaviorData.PlayerTag},
				{"storeid",groupid},
				{"abslevel",AppFacade.Instance.GetDataManager().LevelData.unlockAbsLevel.ToString()},
				{"installdays",installdays}
			});
	}
	public static void RestoreFail()
	{
		string groupid = AppFacade.Instance.GetDataManager().ShopData.GroupId;
		string installdays = ((System.DateTime.Now).Subtract(AppFacade.Instance.GetDataManager().localInfo.InstallDateTime)).TotalDays.ToString();
		// The event name here is shop_restore_no_purchases, so it does not follow the method name.
		GameAnalytics.LogEventWithParameters("shop_restore_no_purchases", new Dictionary<string, string>
			                                                () {
				{"tag",AppFacade.Instance.GetDataManager().BusinessBehaviorData.PlayerTag},
				{"storeid",groupid},
				{"abslevel",AppFacade.Instance.GetDataManager().LevelData.unlockAbsLevel.ToString()},
				{"installdays",installdays}
			});
	}
	public static void RestoreFailPlatformError()
	{
		string groupid = AppFacade.Instance.GetDataManager().ShopData.GroupId;
		string installdays = ((System.DateTime.Now).Subtract(AppFacade.Instance.GetDataManager().localInfo.InstallDateTime)).TotalDays.ToString();
		// Same restore payload, logged as shop_restore_platform_err.
		GameAnalytics.LogEventWithParameters("shop_restore_platform_err", new Dictionary<string, string>
			                                                () {
				{"tag",AppFacade.Instance.GetDataManager().BusinessBehaviorData.PlayerTag},
				{"storeid",groupid},
				{"abslevel",AppFacade.Instance.GetDataManager().LevelData.unlockAbsLevel.ToString()},
				{"installdays",installdays}
			});
	}
	public static void ShopInitSuccess()
	{
		string groupid = AppFacade.Instance.GetDataManager().ShopData.GroupId;
		string installdays = ((System.DateTime.Now).Subtract(AppFacade.Instance.GetDataManager().localInfo.InstallDateTime)).TotalDays.ToString();
		// Uses the shared restore payload under shop_init_success.
		GameAnalytics.LogEventWithParameters("shop_init_success", new Dictionary<string, string>
			                                                () {
				{"tag",AppFacade.Instance.GetDataManager().BusinessBehaviorData.PlayerTag},
				{"storeid",groupid},
				{"abslevel",AppFacade.Instance.GetDataManager().LevelData.unlockAbsLevel.ToString()},
				{"installdays",installdays}
			});
	}
	public static void ShopFailed(Product product, PurchaseFailureReason reason)
	{
		string groupid = AppFacade.Instance.GetDataManager().ShopData.GroupId;
		string installdays = ((System.DateTime.Now).Subtract(AppFacade.Instance.GetDataManager().localInfo.InstallDateTime)).TotalDays.ToString();
		// Takes the product id and transaction id from Unity IAP's Product. reason is the
		// PurchaseFailureReason enum name, for example UserCancelled.
		GameAnalytics.LogEventWithParameters("shop_failed", new Dictionary<string, string>
			                                                () {
				{"productid",product.definition.id},
				{"transactionid",product.transactionID},
				{"tag",AppFacade.Instance.GetDataManager().BusinessBehaviorData.PlayerTag},
				{"storeid",groupid},
				{"abslevel",AppFacade.Instance.GetDataManager().LevelData.unlockAbsLevel.ToString()},
				{"installdays",installdays},
				{"reason",reason.ToString()}
			});
	}
	public static void ShopSuccess(Product product)
	{
		string groupid = AppFacade.Instance.GetDataManager().ShopData.GroupId;
		string installdays = ((System.DateTime.Now).Subtract(AppFacade.Instance.GetDataManager().localInfo.InstallDateTime)).TotalDays.ToString();
		// Logged as shop_success_custom, separate from the shop_success event sent by
		// Shop_success(string). The product id key here is itemid rather than productid.
		GameAnalytics.LogEventWithParameters("shop_success_custom", new Dictionary<string, string>
			                                                () {
				{"itemid",product.definition.id},
				{"transactionid",product.transactionID},
				{"tag",AppFacade.Instance.GetDataManager().BusinessBehaviorData.PlayerTag},
				{"storeid",groupid},
				{"abslevel",AppFacade.Instance.GetDataManager().LevelData.unlockAbsLevel.ToString()},
				{"installdays",installdays}
			});
	}

	public static void IapBeginInit()
	{
		// Sends two events for one start: initialize_shop_start here and shop_initialize_start
		// through the helper. Both names therefore count the same moments.
		GameAnalytics.LogEvent("initialize_shop_start");
		shop_initialize_start();
	}

	public static void IapFailInit()
	{
		// Same pairing for failure: initialize_shop_failed here and shop_initialize_failed through
		// the helper.
		GameAnalytics.LogEvent("initialize_shop_failed");
		shop_initialize_failed();
	}

	#endregion
	#region Game analytics report

	public static void UserGuideReportEvent(string eventName, Dictionary<string, string> eventParams = null)
	{
		// Writes the name to the Unity log inside a rich-text colour tag. It then logs without
		// parameters when eventParams is null and with them otherwise, so an empty dictionary
		// still takes the with-parameters path.
		Log.InfoFormat("<color=#007fffff> UserGuideReportEvent:{0}</color>", eventName); 
		if (eventParams == null)
			GameAnalytics.LogEvent(eventName);
		else
			GameAnalytics.LogEventWithParameters(eventName, eventParams);
	}
	#region gameplay_btn_hint
	/// <summary>
	/// 当前关卡点击hint1~4的次数
	/// </summary>
	/// <param name="hintType">Hint type.</param>
	public static void Gameplay_btn_hint(int hintType)
	{
		// Uses currentAbsLevel, the level being played, whereas the shop reports use
		// unlockAbsLevel.
		int absLevel = AppFacade.Instance.GetDataManager().LevelData.currentAbsLevel;
		int paywitch = AppFacade.Instance.GetDataManager().BusinessBehaviorData.GetPaySwitch();

		GameAnalytics.LogEventWithParameters("gameplay_btn_hint", new Dictionary<string, string>
			                                                () {
				{"abslevel",absLevel.ToString()},
				{"hinttype",hintType.ToString()},
				{"payswitch",paywitch.ToString()}

			});
		// The general event above is always sent first. A hintType of 1 to 4 then sends its own
		// per-hint event, so a valid tap yields two events. Any other value, such as 0 or 5, sends
		// Gameplay_btn_hint_type_Error instead of the second event.
		switch (hintType)
		{
			case 1:
				Gameplay_btn_hint_1(absLevel);
				break;
			case 2:
				Gameplay_btn_hint_2(absLevel);
				break;
			case 3:
				Gameplay_btn_hint_3(absLevel);
				break;
			case 4:
				Gameplay_btn_hint_4(absLevel);
				break;
			default:
				GameAnalytics.LogEvent("Gameplay_btn_hint_type_Error");
				break;
		}

	}
	/// <summary>
	/// 关卡内点击hint1的次数
	/// </summary>
	/// <param name="abslevel">Abs level.</param>
	public static void Gameplay_btn_hint_1(int abslevel)
	{
		// Each per-hint method reads the pay switch itself rather than taking it from the caller,
		// so it can also be called on its own with any level number.
		int paywitch = AppFacade.Instance.GetDataManager().BusinessBehaviorData.GetPaySwitch();
		GameAnalytics.LogEventWithParameters("gameplay_btn_hint1", new Dictionary<string, string>
			                                                () {
				{"abslevel",abslevel.ToString()},
				{"payswitch",paywitch.ToString()
				}
			});
	}

	public static void Gameplay_btn_hint_2(int abslevel)
	{
		int paywitch = AppFacade.Instance.GetDataManager().BusinessBehaviorData.GetPaySwitch();
		GameAnalytics.LogEventWithParameters("gameplay_btn_hint2", new Dictionary<string, string>
			                                                () {
				{"abslevel",abslevel.ToString()},
				{"payswitch",paywitch.ToString()
				}
			});
	}

	public static void Gameplay_btn_hint_3(int abslevel)
	{
		int paywitch = AppFacade.Instance.GetDataManager().BusinessBehaviorData.GetPaySwitch();
		GameAnalytics.LogEventWithParameters("gameplay_btn_hint3", new Dictionary<string, string>
			                                                () {
				{"abslevel",abslevel.ToString()},
				{"payswitch",paywitch.ToString()
				}
			});
	}

	public static void Gameplay_btn_hint_4(int abslevel)
	{
		int paywitch = AppFacade.Instance.GetDataManager().BusinessBehaviorData.GetPaySwitch();
		GameAnalytics.LogEventWithParameters("gameplay_btn_hint4", new Dictionary<string, string>
			                                                () {
				{"abslevel",abslevel.ToString()},
				{"payswitch",paywitch.ToString()
				}
			});
	}
	#endregion
	#region gameplay_btn_hint3_choose
	public static void Gameplay_btn_hint_2_choose()
	{
		int paywitch = AppFacade.Instance.GetDataManager().BusinessBehaviorData.GetPaySwitch();
		int abslevel = AppFacade.Instance.GetDataManager().LevelData.currentAbsLevel;
		// Both choose reports read the current level and pay switch themselves and take no
		// arguments.
		GameAnalytics.LogEventWithParameters("gameplay_btn_hint2_choose", new Dictionary<string, string>
			                                                () {
				{"abslevel",abslevel.ToString()},
				{"payswitch",paywitch.ToString()
				}
			});
	}
	#endregion
	#region gameplay_btn_hint_3_choose
	public static void Gameplay_btn_hint_3_choose()
	{
		int paywitch = AppFacade.Instance.GetDataManager().BusinessBehaviorData.GetPaySwitch();
		int abslevel = AppFacade.Instance.GetDataManager().LevelData.currentAbsLevel;
		GameAnalytics.LogEventWithParameters("gameplay_btn_hint3_choose", new Dictionary<string, string>
			                                                () {
				{"abslevel",abslevel.ToString()},
				{"payswitch",paywitch.ToString()
				}
			});
	}
	#endregion
	/// <summary>
	/// 当前关卡bonusword找到的次数
	/// </summary>
	public static void GamePlay_Bonusword_Find(int findCount)
	{
		// findCount is the caller's count; nothing here keeps a tally.
		int abslevel = AppFacade.Instance.GetDataManager().LevelData.currentAbsLevel;
		GameAnalytics.LogEventWithParameters("gameplay_bonusword_find", new Dictionary<string, string>
			                                                () {
				{"abslevel",abslevel.ToString()},
				{"findcount",findCount.ToString()}
			
			});
	}
	/// <summary>
	/// 当前关卡praise出现的次数
	/// </summary>
	public static void GamePlay_Praise(int typeIndex)
	{
		int abslevel = AppFacade.Instance.GetDataManager().LevelData.currentAbsLevel;
		// typeIndex is sent as its number under the praise key.
		GameAnalytics.LogEventWithParameters("gameplay_praise", new Dictionary<string, string>
			                                                () {
				{"abslevel",abslevel.ToString()},
				{"praise",typeIndex.ToString()}
			});
	}
	/// <summary>
	/// 拿到奖励时当前关,累计拿到了多少bonussword
	/// </summary>
	public static void GamePlay_Bonusword_Reward_Get()
	{
		int abslevel = AppFacade.Instance.GetDataManager().LevelData.currentAbsLevel;
		// Only the current level is sent; the bonus-word total comes from how many of these events
		// arrive.
		GameAnalytics.LogEventWithParameters("gameplay_bonusword_reward_get", new Dictionary<string, string>
			                                                () {
				{"abslevel",abslevel.ToString()}
			});
	}
	/// <summary>
	/// 当前关卡使用bonussword的次数
	/// </summary>
	public static void GamePlay_Bonusword_Use()
	{
		int abslevel = AppFacade.Instance.GetDataManager().LevelData.currentAbsLevel;
		GameAnalytics.LogEventWithParameters("gameplay_bonusword_use", new Dictionary<string, string>
			                                                () {
				{"abslevel",abslevel.ToString()}
				
			});

	}
	/// <summary>
	/// 完成关卡得到通知关卡游戏总时长
	/// </summary>
	/// <param name="time">Time.</param>
	public static void GamePlay_Time_Statistics(int time)
	{
		int paywitch = AppFacade.Instance.GetDataManager().BusinessBehaviorData.GetPaySwitch();
		int abslevel = AppFacade.Instance.GetDataManager().LevelData.currentAbsLevel;
		// time is an int from the caller. GamePlay_Time_Last_Group takes a double, so its value
		// can carry decimals.
		GameAnalytics.LogEventWithParameters("gameplay_time_statistics", new Dictionary<string, string>
			                                                () {
				{"abslevel",abslevel.ToString()},
				{"time",time.ToString()},
				{"payswitch",paywitch.ToString()
				}
			});
	}

	/// <summary>
	/// 完成单词组最后一个single word，通知关卡游戏总时长
	/// </summary>
	/// <param name="time">Time.</param>
	public static void GamePlay_Time_Last_Group(double time)
	{
		int abslevel = AppFacade.Instance.GetDataManager().LevelData.currentAbsLevel;
		int paywitch = AppFacade.Instance.GetDataManager().BusinessBehaviorData.GetPaySwitch();
		// double.ToString follows the current culture, so on some devices the decimal separator in
		// time is a comma.
		GameAnalytics.LogEventWithParameters("gameplay_time_last_group", new Dictionary<string, string>
			                                                () {
				{"abslevel",abslevel.ToString()},

				{"time",time.ToString()},
				{"payswitch",paywitch.ToString()
				}
			});
	}
	/// <summary>
	/// 新增loading进度
	/// </summary>
	public static void GamePlay_Loading_Level()
	{
		// Sends the level currently being loaded or played, read at the moment of the call.
		int absLevel = AppFacade.Instance.GetDataManager().LevelData.currentAbsLevel;
		GameAnalytics.LogEventWithParameters("gameplay_loading_level", new Dictionary<string, string>
			                                                () {
				{"abslevel",absLevel.ToString()}
			});
	}
	/// <summary>
	/// 关卡停留时间统计
	/// </summary>
	public static void GamePlay_Levelwin_Popup()
	{
		int absLevel = AppFacade.Instance.GetDataManager().LevelData.currentAbsLevel;
		GameAnalytics.LogEventWithParameters("gameplay_levelwin_popup", new Dictionary<string, string>
			                                                () {
				{"abslevel",absLevel.ToString()}
			});
	}

	public static void GamePlay_Switch_Num(int num)
	{
		int abslevel = AppFacade.Instance.GetDataManager().LevelData.currentAbsLevel;
		int paywitch = AppFacade.Instance.GetDataManager().BusinessBehaviorData.GetPaySwitch();
		// num comes from the caller and is sent with the current level and pay switch.
		GameAnalytics.LogEventWithParameters("gameplay_switch_num", new Dictionary<string, string>
			                                                () {
				{"abslevel",abslevel.ToString()},
				{"num",num.ToString()},
				{"payswitch",paywitch.ToString()
				}
			});
	}

	public static void GamePlay_Time_Switch(float averageTime)
	{
		int abslevel = AppFacade.Instance.GetDataManager().LevelData.currentAbsLevel;
		int paywitch = AppFacade.Instance.GetDataManager().BusinessBehaviorData.GetPaySwitch();
		// averageTime is a float turned into text in the current culture, like the double in
		// GamePlay_Time_Last_Group.
		GameAnalytics.LogEventWithParameters("gameplay_time_switch", new Dictionary<string, string>
			                                                () {
				{"abslevel",abslevel.ToString()},
				{"time",averageTime.ToString()},
				{"payswitch",paywitch.ToString()
				}
			});
	}
	#endregion

	#region peopertyReport
	public static void shop_reword_all()
	{
		// Splits the reward statistics over two events. shop_reword_all1 carries hints 1 to 3, and
		// shop_reword_all2 carries hint 4, coins and the coin-equivalent total. Each repeats the
		// shared context, and leveltype, leveldifficulty and awardtype are fixed strings.
		int abslevel = AppFacade.Instance.GetDataManager().LevelData.currentAbsLevel;
		int paywitch = AppFacade.Instance.GetDataManager().BusinessBehaviorData.GetPaySwitch();
		PropData prop = AppFacade.Instance.GetDataManager().PropStatisticsData.Reward;
		GameAnalytics.LogEventWithParameters("shop_reword_all1", new Dictionary<string, string>
			                                                () {
				{"abslevel",abslevel.ToString()},
				{"payswitch",paywitch.ToString()},
				{"leveltype","common"},
				{"leveldifficulty","normal"},
				{"shop_group",AppFacade.Instance.GetDataManager().BusinessBehaviorData.PlayerTag},
				{"installdays",AppFacade.Instance.GetDataManager().localInfo.GetinstallDays().ToString()},
				{"hint1",prop.hint1.ToString()},
				{"hint2",prop.hint2.ToString()},
				{"hint3",prop.hint3.ToString()},
				{"awardtype","maintask"}
			});
		GameAnalytics.LogEventWithParameters("shop_reword_all2", new Dictionary<string, string>
			                                                () {
				{"abslevel",abslevel.ToString()},
				{"payswitch",paywitch.ToString()},
				{"leveltype","common"},
				{"leveldifficulty","normal"},
				{"shop_group",AppFacade.Instance.GetDataManager().BusinessBehaviorData.PlayerTag},
				{"installdays",AppFacade.Instance.GetDataManager().localInfo.GetinstallDays().ToString()},
				{"hint4",prop.hint4.ToString()},
				{"coin",prop.coin.ToString()},
				{"coin_all",prop.equivalent_coin_all.ToString()},
				{"awardtype","maintask"}
			});
	}

	public static void shop_spend_all()
	{
		int abslevel = AppFacade.Instance.GetDataManager().LevelData.currentAbsLevel;
		int paywitch = AppFacade.Instance.GetDataManager().BusinessBehaviorData.GetPaySwitch();
		// Same two-event split as shop_reword_all, but it reads the Consume statistics and adds a
		// fixed spendtype of gameplay.
		PropData prop = AppFacade.Instance.GetDataManager().PropStatisticsData.Consume;
		GameAnalytics.LogEventWithParameters("shop_spend_all1", new Dictionary<string, string>
			                                                () {
				{"abslevel",abslevel.ToString()},
				{"payswitch",paywitch.ToString()},
				{"leveltype","common"},
				{"leveldifficulty","normal"},
				{"shop_group",AppFacade.Instance.GetDataManager().BusinessBehaviorData.PlayerTag},
				{"installdays",AppFacade.Instance.GetDataManager().localInfo.GetinstallDays().ToString()},
				{"hint1",prop.hint1.ToString()},
				{"hint2",prop.hint2.ToString()},
				{"hint3",prop.hint3.ToString()},
				{"awardtype","maintask"},
				{"spendtype","gameplay"}
			});
		GameAnalytics.LogEventWithParameters("shop_spend_all2", new Dictionary<string, string>
			                                                () {
				{"abslevel",abslevel.ToString()},
				{"payswitch",paywitch.ToString()},
				{"leveltype","common"},
				{"leveldifficulty","normal"},
				{"shop_group",AppFacade.Instance.GetDataManager().BusinessBehaviorData.PlayerTag},
				{"installdays",AppFacade.Instance.GetDataManager().localInfo.GetinstallDays().ToString()},
				{"hint4",prop.hint4.ToString()},
				{"coin",prop.coin.ToString()},
				{"coin_all",prop.equivalent_coin_all.ToString()},
				{"awardtype","maintask"},
				{"spendtype","gameplay"}
			});

	}

	public static void shop_pay_frequency()
	{
		// Purchases per install day as a float: 3 purchased items over 6 days gives 0.5. Adding an
		// empty string turns the float into text. If GetinstallDays returns 0, the division gives
		// Infinity, or NaN with no purchases, instead of throwing.
		GameAnalytics.LogEventWithParameters("shop_pay_frequency", new Dictionary<string, string>
			                                                () {
				{"pay_frequency",(AppFacade.Instance.GetDataManager().ShopData.PurchasedItems.Count/(float)AppFacade.Instance.GetDataManager().localInfo.GetinstallDays())+""},
			});

	}

	/// <summary>
	/// post use unknow excepton report to server
	/// </summary>
	/// <param name="errortype"></param>
	/// <param name="errorlog"></param>
	public static void PostUseExceptoin_new(string errortype, string errorlog)
	{

		// Builds the error record from the app identifier, app version, error type and log text.
		JObject jObject = new JObject(
			                  new JProperty("appName", Application.identifier),
			                  new JProperty("version", Application.version),
			                  new JProperty("errorType", errortype),
			                  new JProperty("errorLog", errorlog)
		                  );
		// appOS is the fixed text ANDROID, whatever platform runs the code.
		jObject.Add(new JProperty("appOS", "ANDROID"));
		// Without a download manager nothing is sent, and the JSON built so far is dropped.
		if (AppFacade.Instance.GetDownloadManager() == null)
			return;
		// buildType follows the console's UseTestURL switch: debug when it is set, release
		// otherwise.
		if (ConsoleManager._instacne.UseTestURL)
		{
			jObject.Add(new JProperty("buildType", "debug"));
		} else
		{
			jObject.Add(new JProperty("buildType", "release"));
		}
		WWWForm form = new WWWForm();
		// The whole JSON object is sent as text in a single form field named row.
		form.AddField("row", jObject.ToString());
		// Both callbacks are empty, so success and failure are ignored. The caller gets no result,
		// and this method makes no retry.
		AppFacade.Instance.GetDownloadManager().PostForm("http://errors.example/words/insertunitylog", form, delegate (string text, Dictionary<string, string> responseHeaders)
		{
		}, delegate (string error)
		{
		});

	}


	#endregion

}
