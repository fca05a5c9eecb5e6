/*
 * Runs the "business_load" stage as a chain of callbacks. It loads the shipped in-app product
 * list, then the business config file named after the player's tag, and stores both in the data
 * manager. It then starts two server requests and dispatches "word_load". The business URL request
 * shares RequestUrlState with a 10-second timer, and callbacks that arrive after the state becomes
 * RequestTimeOut return early. The product-parameter request runs on its own and reports through
 * separate success and fail events.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;
using BetaLog;
using Newtonsoft.Json;

public class BusinessCommand : ICommand
{
    static UnityEngine.Events.UnityAction fx;

	public void Execute()
	{
        Log.Info("~~~~~~~~~~~~~~BusinessCommand Start~~~~~~~~~~~~~~~~");
        LoadProductText();
	}
	
    private void LoadProductText()
    {
        string productConfigPath = string.Format("{0}/{1}", "config", "iap_android");
        AppFacade.Instance.GetResourceManager().LoadLocalAssetAsync<TextAsset>(productConfigPath, "iap_android", OnLoadProductText);
    }

    void OnLoadProductText(TextAsset asset)
    {
        Log.Info("成功加载内购配置");

        // A missing product file is tolerated: the shop list keeps its previous value and the
        // chain still moves on to the business config.
        if (asset != null)
        {
            var iapServerProductList = JsonConvert.DeserializeObject<IapServerProductList>(asset.text);
            AppFacade.Instance.GetDataManager().ShopData.ServerProductList = iapServerProductList.ConvertToDictionary();
        }
        LoadBusinessText();
    }

    private void LoadBusinessText()
    {
        Log.Info("开始读取本地商业化配置");
        // The player tag doubles as the asset name, so a player with a different tag reads a
        // different config file.
        string tag = AppFacade.Instance.GetDataManager().BusinessBehaviorData.PlayerTag;
        string businessConfig_path = string.Format("{0}/{1}", "config", tag);
        AppFacade.Instance.GetResourceManager().LoadLocalAssetAsync<TextAsset>(businessConfig_path, tag, OnLoadBusinessText);
    }

    void OnLoadBusinessText(TextAsset asset)
    {
        Log.Info("读取本地商业化文件成功.");
        
        if (asset != null)
        {
            var businessData = JsonConvert.DeserializeObject<JsBusinessData>(asset.text);
            // ConverIapType receives HintDouble minus one. For example, a HintDouble of 2 passes
            // 1.
            int hintDouble = AppFacade.Instance.GetDataManager().BusinessBehaviorData.HintDouble - 1; 
            AppFacade.Instance.GetDataManager().BusinessBehaviorData.BusinessData = new BusinessData(businessData);
            AppFacade.Instance.GetDataManager().BusinessBehaviorData.BusinessData.ConverIapType(hintDouble);
            
            ConfigHint hintPrice = AppFacade.Instance.GetDataManager().BusinessBehaviorData.BusinessData.ConfigHintPrice;
            AppFacade.Instance.GetDataManager().SkillData.SetHintPrice(hintPrice);

            // Raised only after the hint price is set, so listeners see the finished local config.
            EventUtil.EventDispatcher.TriggerEvent(GlobalEvents.BusinessConfigDataLocalInit);

            //如果拉取url的版本号小于最新版本需要清理url,数据管理器重新读取进入奇数或偶数
            int code = PlatformUtil.GetVersionCode();
            // When the installed version code is higher than the stored VersionId, the cached URL
            // for this config name is cleared and the new code is stored. For example, code 42
            // over a stored 40 clears it, while 40 over 40 keeps it.
            if (code > AppFacade.Instance.GetDataManager().BusinessBehaviorData.VersionId)
            {
                Log.Info("清理缓存：" + code);
                AppFacade.Instance.GetDataManager().BusinessBehaviorData.SetBussinessUrl(asset.name, string.Empty);
                AppFacade.Instance.GetDataManager().BusinessBehaviorData.VersionId = code;
            }
        }

        // These calls run whether or not the business asset loaded, so neither the server requests
        // nor the word library load wait on that file.
        RequestBusinessData();
        CommandBinder.DispatchBinding("word_load");//加载本地词库
        CommandBinder.RemoveBinding("business_load");
    }

    private void RequestBusinessData()
    {
        // The state must be Requesting before the timer and request start, because the timer and
        // both callbacks test it.
        AppFacade.Instance.GetDataManager().BusinessBehaviorData.RequestUrlState = RequestState.Requesting;
        // After 10 seconds, if neither callback has changed the state, the request is marked timed
        // out and NetDataLoadFail is raised.
        TimersManager.SetTimer(this, 10f, 1, () =>
        {
            var state = AppFacade.Instance.GetDataManager().BusinessBehaviorData.RequestUrlState;
            if (state == RequestState.Requesting)
            {
                Log.Info("商业化url请求超时.",true);
                AppFacade.Instance.GetDataManager().BusinessBehaviorData.RequestUrlState = RequestState.RequestTimeOut;
                EventUtil.EventDispatcher.TriggerEvent(GlobalEvents.NetDataLoadFail);
            }
        });

        //发送商品匹配
        string url = ConsoleManager._instacne.UseTestURL ?
            "http://test.puzzlehost.example/api/wordMania/initConfigV4" : "http://live.puzzlehost.example/api/wordMania/initConfigV4";
        AppFacade.Instance.GetDownloadManager().PostForm(url,
            WWWFormUtils.GetBusinessForm(),
            OnLoadNetSuperData,
            OnLoadNetError);

        string iapUrl = ConsoleManager._instacne.UseTestURL ?
            "http://test.puzzlehost.example/api/wordMania/parameterInit" : "http://live.puzzlehost.example/api/wordMania/parameterInit";
        AppFacade.Instance.GetDownloadManager().PostForm(iapUrl,
            WWWFormUtils.GetIapForm(),
            OnLoadIapEncryptData,
            OnLoadIapEncryptError);
    }

    private void OnLoadNetSuperData(string text, Dictionary<string, string> responseheaders)
    {
        var requestState = AppFacade.Instance.GetDataManager().BusinessBehaviorData.RequestUrlState;
        // A reply arriving after the timeout is dropped, so a late success cannot undo the fail
        // event already sent.
        if (requestState == RequestState.RequestTimeOut) return;
        try
        {
            var netSuperData = JsonConvert.DeserializeObject<NetSuperData>(text);
            AppFacade.Instance.GetDataManager().NetData = netSuperData;
            AppFacade.Instance.GetDataManager().NetData.data.DESEncryptBusiness();
            AppFacade.Instance.GetDataManager().ShopData.GroupId = netSuperData.data.groupId;
            var records = AppFacade.Instance.GetDataManager().NetData.data.records;
            // Each record maps a user level to its business URL. These are the entries
            // OnLoadBusinessText clears by asset name when the version code rises.
            for (int i = 0; i < records.Count; i++)
            {
                var record = records[i];
                AppFacade.Instance.GetDataManager().BusinessBehaviorData.SetBussinessUrl(record.userLevel, record.initUrl);

                Log.Info("[" + record.userLevel + "]" + record.initUrl);
            }
            AppFacade.Instance.GetDataManager().BusinessBehaviorData.RequestUrlState = RequestState.RequestSuccess;
            EventUtil.EventDispatcher.TriggerEvent(GlobalEvents.NetDataLoadSuccess);
            Log.Info("加密配置加载成功!", true);
        }
        catch (Exception ex)
        {
            // Any exception while parsing or applying the reply, including a null data or records
            // field, is treated as RequestFail.
            AppFacade.Instance.GetDataManager().BusinessBehaviorData.RequestUrlState = RequestState.RequestFail;
            EventUtil.EventDispatcher.TriggerEvent(GlobalEvents.NetDataLoadFail);
            Log.Info(ex);
            Log.Error("加密配置解析异常!");
        }
    }

    private void OnLoadNetError(string error)
    {
        var requestState = AppFacade.Instance.GetDataManager().BusinessBehaviorData.RequestUrlState;
        if (requestState == RequestState.RequestTimeOut) return;
        Log.Error("加密配置加载error = " + error);
        AppFacade.Instance.GetDataManager().BusinessBehaviorData.RequestUrlState = RequestState.RequestFail;
        EventUtil.EventDispatcher.TriggerEvent(GlobalEvents.NetDataLoadFail);
    }

    private void OnLoadIapEncryptData(string text, Dictionary<string, string> responseheaders)
    {
        try
        {
            var data = JsonConvert.DeserializeObject<NetIapData>(text);
            AppFacade.Instance.GetDataManager().IapData = data;
            //解密
            string initUrl = DESEncrypt.DesDecryptECB(data.data.initUrl);
            AppFacade.Instance.GetDataManager().IapData.data.initUrl = initUrl;
            EventUtil.EventDispatcher.TriggerEvent(GlobalEvents.IapNetDataLoadSuccess);
            Log.Info("iap加密配置加载成功!" + AppFacade.Instance.GetDataManager().IapData.data.initUrl, true);
        }
        catch (Exception ex)
        {
            EventUtil.EventDispatcher.TriggerEvent(GlobalEvents.IapNetDataLoadFail);
            Log.Info(ex);
            Log.Error("iap加密配置解析异常!");
        }
    }

    private void OnLoadIapEncryptError(string error)
    {
        EventUtil.EventDispatcher.TriggerEvent(GlobalEvents.IapNetDataLoadFail);
        Log.Error("iap加密配置加载error = " + error);
    }
} // class BusinessCommand
