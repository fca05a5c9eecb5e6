/*
 * Starts the AppsFlyer SDK, records install attribution data and relays purchase results to
 * registered handlers. Start subscribes the SDK callbacks and the app events, then calls Init.
 * Init turns on debug and sandbox mode under the test-URL flag, initializes with the dev key and
 * asks for conversion data and in-app validation callbacks. The first conversion string is stored
 * in AdData, parsed into channel fields and used to tag the player; OnJsonLoadSuccess parses the
 * stored string again once server JSON arrives. A successful purchase stores the item and forwards
 * it to every handler in m_HandlerMessageList.
 */
using System.Collections;
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.SceneManagement;

public class AppsflyerManager : MonoBehaviour
{

    private bool conversionError;
    private bool conversionDataSuccess;
	private AFConversionEntity conversionData;
    private const string appsflyerDevkey = "YOUR_APPSFLYER_DEV_KEY";
    private const string appsId = "YOUR_APP_ID";
    /// <summary>
    /// Handlers keyed by analytics event; SetIapEventHandler keeps the first handler for a key and
    /// ignores later ones, and every handler receives each purchase result.
    /// </summary>
    private Dictionary<IapAnalyticsEvent, IapHandlerMessage> m_HandlerMessageList = new Dictionary<IapAnalyticsEvent, IapHandlerMessage>();
    private bool JsonLoaded;
    string channelName = "default";
    private float timeWaitDouble;
    private IapItem m_IapItem;
    private void Start()
    {
        AppsFlyerTrackerCallbacks.ReceiveConversionDataEvent += onReceiveConversionData;
        AppsFlyerTrackerCallbacks.ReceiveConversionEventError += onReceiveConversionError;
        EventUtil.EventDispatcher.AddEventListener(GlobalEvents.LoadServerJson, OnJsonLoadSuccess);
        EventUtil.EventDispatcher.AddEventListener<IapItem>(GlobalEvents.PurchaseSuccessful, OnPurchaseSucceed);
        AppsFlyerTrackerCallbacks.FinishValidateReceiptEvent += didFinishValidateReceipt;
        AppsFlyerTrackerCallbacks.InAppBillingResultEvent += onAppBillingResult;
        StartCoroutine(SubTime());
        Init();
    }

    private void OnDestroy()
    {
        AppsFlyerTrackerCallbacks.ReceiveConversionDataEvent -= onReceiveConversionData;
        AppsFlyerTrackerCallbacks.ReceiveConversionEventError -= onReceiveConversionError;
        EventUtil.EventDispatcher.RemoveEventListener(GlobalEvents.LoadServerJson, OnJsonLoadSuccess);
        EventUtil.EventDispatcher.RemoveEventListener<IapItem>(GlobalEvents.PurchaseSuccessful, OnPurchaseSucceed);
        AppsFlyerTrackerCallbacks.FinishValidateReceiptEvent -= didFinishValidateReceipt;
        AppsFlyerTrackerCallbacks.InAppBillingResultEvent -= onAppBillingResult;
    }
    public void Init()
    {
        if (ConsoleManager._instacne.UseTestURL)
        {
            AppsFlyer.setIsDebug(true);
            AppsFlyer.setIsSandbox(true);
        }
        AppsFlyer.init(appsflyerDevkey);
        AppsFlyer.setImeiData(PlatformAndroid.GetImeiData());
        AppsFlyer.setAndroidIdData(PlatformAndroid.GetAndroidId());
        BetaLog.Log.Info("Unity-appsflyer init");
        AppsFlyer.loadConversionData("AppsFlyerTrackerCallbacks");
		AppsFlyer.createValidateInAppListener(
                "AppsFlyerTrackerCallbacks",         // Listener name, needed for the callback.
                "onInAppBillingSuccess",             // The callback to be triggered on validation success
                "onInAppBillingFailure");
    }
    private void SetIapEventHandler(IapAnalyticsEvent key, IapHandlerMessage handler)
    {
        if (!m_HandlerMessageList.ContainsKey(key))
        {
            m_HandlerMessageList.Add(key, handler);
        }
    }
    private void ClearHandler()
    {
        m_HandlerMessageList.Clear();
    }

    private void OnPurchaseSucceed(IapItem item)
    {
        m_IapItem = item;
		// Purchases go through the same billing-result path with success and an empty message, so
		// handlers see the item just stored.
		onAppBillingResult (true,string.Empty);
        ReportDataManager.Shop_success(item.productId);
    }

    /// <summary>
    /// The success flag and message are not consulted; each handler gets m_IapItem, which is null
    /// until a purchase has succeeded.
    /// </summary>
    void onAppBillingResult(bool bSuccess, string msg)
    {
        foreach (var it in m_HandlerMessageList.Values)
        {
            it.OnRevMessage(m_IapItem);
        }
    }

    void didFinishValidateReceipt(bool bSuccess, string msg)
    {
        foreach (var it in m_HandlerMessageList.Values)
        {
            it.OnRevMessage(m_IapItem);
        }
    }

    IEnumerator SubTime()
    {
        yield return new WaitForSeconds(40f);
        timeWaitDouble = 41;
    }

    public string GetChannelName()
    {
        return channelName;
    }

    private void onReceiveConversionData(string conversion)
    {

		BetaLog.Log.Info ("Appsflyer:"+conversion);
        // Once conversion data is recorded, later callbacks only re-tag the player, so the first
        // conversion string received is kept.
        if (AppFacade.Instance.GetDataManager().AdData.IsHasConversionData) {
			AppFacade.Instance.GetDataManager ().BusinessBehaviorData.TaggingPlayer ();
			return;
		}
		// The raw string is stored before parsing so OnJsonLoadSuccess can parse it again once
		// server JSON has loaded.
		AppFacade.Instance.GetDataManager().AdData.AppsflyerAllData = conversion;
		DeserializeConversionData (conversion);
		// TaggingPlayer already ran inside DeserializeConversionData, so FirstTag captures the tag
		// from the first attribution.
		AppFacade.Instance.GetDataManager ().BusinessBehaviorData.FirstTag=AppFacade.Instance.GetDataManager ().BusinessBehaviorData.PlayerTag;
    }

    private void onReceiveConversionError(string error)
    {
        conversionError = true;
    }

	private void DeserializeConversionData(string conversion){
		conversionData = JsonConvert.DeserializeObject<AFConversionEntity> (conversion);
		// An empty campaign becomes the literal channel campaign and an empty af_status becomes an
		// empty group id, so both fields are always set.
		if (string.IsNullOrEmpty (conversionData.campaign))
			AppFacade.Instance.GetDataManager ().AdData.ChannelConversion = "campaign";
		else
			AppFacade.Instance.GetDataManager ().AdData.ChannelConversion = conversionData.campaign;
		if (string.IsNullOrEmpty (conversionData.af_status))
			AppFacade.Instance.GetDataManager ().AdData.ChannelGroupId = string.Empty;
		else
			AppFacade.Instance.GetDataManager ().AdData.ChannelGroupId = conversionData.af_status;
		AppFacade.Instance.GetDataManager ().BusinessBehaviorData.TaggingPlayer ();
	}
	void OnJsonLoadSuccess(){
        JsonLoaded = true;
		// Whether the saved conversion string is parsed depends on the stored prefs key existing;
		// the player is tagged either way.
		if (UPlayerPrefs.HasKey("AppsflyerAllData"))
			DeserializeConversionData (AppFacade.Instance.GetDataManager ().AdData.AppsflyerAllData);
		AppFacade.Instance.GetDataManager ().BusinessBehaviorData.TaggingPlayer();
	}

	/// <summary>
	/// Feeds a fixed sample conversion string through the normal receive path, only when no
	/// conversion data has been stored yet.
	/// </summary>
	void SetEditorData(){
		if (!UPlayerPrefs.HasKey ("AppsflyerAllData")) {
			string conversion="{\"install_time\":\"2017 - 09 - 17 05:16:30\",\"media_source\":\"AppsFlyer_Test\",\"af_status\":\"Non - organic\",\"af_tranid\":\"VQlyybFkGm88cKQFQs160Q\",\"campaign\":\"lowcampaign\"}";
			onReceiveConversionData (conversion);
		}
    }
}
