/*
 * Keeps the business config in BusinessBehaviorData current by reacting to global events. When net
 * data loads or fails, it requests the encrypted config for the current player tag, reading a
 * cached copy first, and prefetches the other tags' files into the cache. A tag change applies the
 * bundled JSON for that tag and then any cached download. The requests share RequestTextState with
 * a timeout timer, so a response that arrives after a timeout is dropped, and each outcome raises
 * a success or fail event. A separate path decrypts the IAP config into
 * DataManager.IapEncryptData.
 */
using System;
using System.Text;
using BetaLog;
using EventUtil;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.Events;
using Object = UnityEngine.Object;
public class BusinessConfigManager : MonoBehaviour
{
    private readonly string m_LogTag = "BusinessConfigManager";

    /// <summary>
    /// OnDestroy removes this same set of handlers, so none stays registered on the dispatcher
    /// after the component is destroyed.
    /// </summary>
    private void Start()
    {
        //加载商业化策略
        EventDispatcher.AddEventListener(GlobalEvents.NetDataLoadSuccess, OnLoadNetDataSuccess);
        EventDispatcher.AddEventListener(GlobalEvents.NetDataLoadFail, OnLoadNetDataFail);
        EventDispatcher.AddEventListener(GlobalEvents.PlayTagChange, OnPlayerTagChanged);
        EventDispatcher.AddEventListener(GlobalEvents.IapNetDataLoadSuccess, OnLoadIapNetDataSuccess);
        EventDispatcher.AddEventListener(GlobalEvents.IapNetDataLoadFail, OnLoadIapNetDataFail);
    }

    private void OnDestroy()
    {
        EventDispatcher.RemoveEventListener(GlobalEvents.NetDataLoadSuccess, OnLoadNetDataSuccess);
        EventDispatcher.RemoveEventListener(GlobalEvents.NetDataLoadFail, OnLoadNetDataFail);
        EventDispatcher.RemoveEventListener(GlobalEvents.PlayTagChange, OnPlayerTagChanged);
        EventDispatcher.RemoveEventListener(GlobalEvents.IapNetDataLoadSuccess, OnLoadIapNetDataSuccess);
        EventDispatcher.RemoveEventListener(GlobalEvents.IapNetDataLoadFail, OnLoadIapNetDataFail);
    }

    /// <summary>
    /// Loads the TextAsset at config/&lt;tag&gt; for the current PlayerTag and applies it at once;
    /// it is plain JSON and is not DES-decrypted, unlike downloaded files. It then tries the tag's
    /// cached download. ConverIapType gets HintDouble minus one, so a HintDouble of 1 passes 0.
    /// </summary>
    private void OnPlayerTagChanged()
    {
        var tag = AppFacade.Instance.GetDataManager().BusinessBehaviorData.PlayerTag;
        var name = string.Format("{0}/{1}", "config", tag);
        AppFacade.Instance.GetResourceManager().LoadLocalAssetAsync<TextAsset>(name, tag, asset =>
        {
            var jsData = JsonConvert.DeserializeObject<JsBusinessData>(asset.text);
            var index = AppFacade.Instance.GetDataManager().BusinessBehaviorData.HintDouble - 1;
            AppFacade.Instance.GetDataManager().BusinessBehaviorData.BusinessData = new BusinessData(jsData);
            AppFacade.Instance.GetDataManager().BusinessBehaviorData.BusinessData.ConverIapType(index);
            var hint = AppFacade.Instance.GetDataManager().BusinessBehaviorData.BusinessData.ConfigHintPrice;
            AppFacade.Instance.GetDataManager().SkillData.SetHintPrice(hint);
            // Reads PlayerTag again rather than reusing the captured tag, so if the tag changed
            // while the asset loaded, the newer tag's cache is used.
            LoadLocalDataByPlayerTag(AppFacade.Instance.GetDataManager().BusinessBehaviorData.PlayerTag);
        });
    }

    private void LoadOnineDataByPlayerTag(string tag)
    {
        DebugInfo(string.Format("开始请求线上当前用户分层配置[{0}]", tag));
        var url = AppFacade.Instance.GetDataManager().BusinessBehaviorData.GetBussinessUrl(tag);
        RequestBusinessData(url);
    }

    /// <summary>
    /// GetLocalPath only builds a path from the url and returns null when the url can't be parsed,
    /// so a non-empty path doesn't prove the file exists. With a path, the state becomes Requesting
    /// and the cached bytes go to OnRequestConfigResponse; without one, BusinessConfigDataLocalInit
    /// is raised instead.
    /// </summary>
    private void LoadLocalDataByPlayerTag(string tag)
    {
        var url = AppFacade.Instance.GetDataManager().BusinessBehaviorData.GetBussinessUrl(tag);
        var localPath = AppFacade.Instance.GetDownloadManager().GetLocalPath(url);
        if (!string.IsNullOrEmpty(localPath))
        {
            DebugInfo(string.Format("用户分层发生变化，开始切换分层到[{0}]", tag));
            AppFacade.Instance.GetDataManager().BusinessBehaviorData.RequestTextState = RequestState.Requesting;
            AppFacade.Instance.GetDownloadManager().LoadFromLocal(OnRequestConfigResponse, localPath);
        }
        else
        {
            DebugInfo(string.Format("用户分层缓存文件为空，只能使用默认分层[{0}]", tag));
            EventDispatcher.TriggerEvent(GlobalEvents.BusinessConfigDataLocalInit);
        }
    }

    /// <summary>
    /// Warms the cache for every tag except the current one. GetBytes with a null callback and the
    /// default useCached of true stops early when a file is already cached; otherwise it downloads
    /// the file and writes it to the local path for later tag switches.
    /// </summary>
    private void LoadLocalDataForOtherTag(string tag)
    {
        var listBussiness = AppFacade.Instance.GetDataManager().BusinessBehaviorData.ListBusinessUrl;
        foreach (var bussinessName in listBussiness.Keys)
        {
            if (bussinessName.Equals(tag))
                continue;
            // Copies the loop variable so each queued lambda keeps its own tag, because older C#
            // compilers share one foreach variable across iterations.
            var bustemp = bussinessName;
            Loom.QueueOnMainThread(() =>
            {
                DebugInfo(string.Format("{0}[{1}]", "正在检查其他分层的缓存文件.", bustemp));
                AppFacade.Instance.GetDownloadManager().GetBytes(listBussiness[bustemp], null);
            });
        }
    }

    private void OnLoadNetDataSuccess()
    {
        var tag = AppFacade.Instance.GetDataManager().BusinessBehaviorData.PlayerTag;
        LoadOnineDataByPlayerTag(tag);
        LoadLocalDataForOtherTag(tag);
    }

    /// <summary>
    /// Without fresh net data, GetBussinessUrl can still yield the url kept from before. Only when
    /// that is empty does the request fail at once.
    /// </summary>
    private void OnLoadNetDataFail()
    {
        var tag = AppFacade.Instance.GetDataManager().BusinessBehaviorData.PlayerTag;
        var url = AppFacade.Instance.GetDataManager().BusinessBehaviorData.GetBussinessUrl(tag);
        if (!string.IsNullOrEmpty(url))
        {
            DebugInfo(string.Format("用户分层的url数据请求失败，使用最后一次缓存的url[{0}],当前tag[{1}]", url, tag));
            RequestBusinessData(url);
        }
        else
        {
            DebugInfo("用户分层的url数据请求失败，没有缓存");
            AppFacade.Instance.GetDataManager().BusinessBehaviorData.RequestTextState = RequestState.RequestFail;
            EventDispatcher.TriggerEvent(GlobalEvents.BusinessConfigDataRequestFail);
        }
    }

    /// <summary>
    /// The timer is armed before the request. When it fires it acts only if the state is still
    /// Requesting, so a response that has already set success or fail is left alone.
    /// </summary>
    private void RequestBusinessData(string url)
    {
        TimersManager.SetTimer(this, 10, 1, () =>
        {
            var state = AppFacade.Instance.GetDataManager().BusinessBehaviorData.RequestTextState;
            if (state == RequestState.Requesting)
            {
                DebugInfo("商业化请求超时.");
                AppFacade.Instance.GetDataManager().BusinessBehaviorData.RequestTextState = RequestState.RequestTimeOut;
                EventDispatcher.TriggerEvent(GlobalEvents.BusinessConfigDataRequestFail);
            }
        });
        // The state must be Requesting before GetBytes. With a cached file, StartCoroutine runs
        // the coroutine up to its first yield, so OnRequestConfigResponse can set RequestSuccess
        // inside this call. Setting Requesting afterward would overwrite that and let the timer
        // report a timeout.
        AppFacade.Instance.GetDataManager().BusinessBehaviorData.RequestTextState = RequestState.Requesting;
        AppFacade.Instance.GetDownloadManager().GetBytes(url, OnRequestConfigResponse, true, OnRequestConfigError);
    }

    /// <summary>
    /// Handles both downloaded and cached bytes. A response after the timer marked RequestTimeOut
    /// is ignored, because the fail event was already raised.
    /// </summary>
    private void OnRequestConfigResponse(byte[] bytes)
    {
        var state = AppFacade.Instance.GetDataManager().BusinessBehaviorData.RequestTextState;
        if (state == RequestState.RequestTimeOut)
            return;
        if (bytes == null)
        {
            DebugInfo("business config request error : bytes is null");
            AppFacade.Instance.GetDataManager().BusinessBehaviorData.RequestTextState = RequestState.RequestFail;
            EventDispatcher.TriggerEvent(GlobalEvents.BusinessConfigDataRequestFail);
            return;
        }

        JsBusinessData jsConfigData = null;
        try
        {
            // The bytes are read as UTF-8 text, DES-decrypted, then parsed as JSON. If the JSON is
            // the literal null, the ConfigName access throws and lands in the catch like any parse
            // error.
            var str = DESEncrypt.DesDecryptECB(Encoding.UTF8.GetString(bytes));
            jsConfigData = JsonConvert.DeserializeObject<JsBusinessData>(str);
            DebugInfo(string.Format("成功加载到配置. Tag[{0}]", jsConfigData.ConfigName));
        }
        catch (Exception ex)
        {
            // Deletes the cached file for the current player tag so the next request downloads
            // fresh bytes instead of re-reading the same bad ones. jsConfigData stays null, so the
            // fail branch below runs.
            Loom.QueueOnMainThread(() =>
            {
                var playerTag = AppFacade.Instance.GetDataManager().BusinessBehaviorData.PlayerTag;
                var url = AppFacade.Instance.GetDataManager().BusinessBehaviorData.GetBussinessUrl(playerTag);
                AppFacade.Instance.GetDownloadManager().DelLocalFile(url);
                Log.Exception(ex);
                DebugInfo("解析失败，如果有本地文件，先删除本地文件");
            });
        }

        if (jsConfigData != null)
        {
            var index = AppFacade.Instance.GetDataManager().BusinessBehaviorData.HintDouble - 1;
            AppFacade.Instance.GetDataManager().BusinessBehaviorData.BusinessData = new BusinessData(jsConfigData);
            AppFacade.Instance.GetDataManager().BusinessBehaviorData.BusinessData.ConverIapType(index);
            var hint = AppFacade.Instance.GetDataManager().BusinessBehaviorData.BusinessData.ConfigHintPrice;
            AppFacade.Instance.GetDataManager().SkillData.SetHintPrice(hint);

            AppFacade.Instance.GetDataManager().BusinessBehaviorData.RequestTextState = RequestState.RequestSuccess;
            DebugInfo("商业化配置加载成功");
            EventDispatcher.TriggerEvent(GlobalEvents.BusinessConfigDataRequestSuccess);
        }
        else
        {
            AppFacade.Instance.GetDataManager().BusinessBehaviorData.RequestTextState = RequestState.RequestFail;
            DebugInfo("商业化配置加载失败");
            EventDispatcher.TriggerEvent(GlobalEvents.BusinessConfigDataRequestFail);
        }
    }

    /// <summary>
    /// Handles the network error path from GetBytes. Like the response handler, it stays silent
    /// after a timeout so the fail event isn't raised twice.
    /// </summary>
    private void OnRequestConfigError(string error)
    {
        var state = AppFacade.Instance.GetDataManager().BusinessBehaviorData.RequestTextState;
        if (state == RequestState.RequestTimeOut)
            return;
        DebugInfo("business config request error : " + error);
        AppFacade.Instance.GetDataManager().BusinessBehaviorData.RequestTextState = RequestState.RequestFail;
        EventDispatcher.TriggerEvent(GlobalEvents.BusinessConfigDataRequestFail);
    }

    //////////////////////////
    // iap_encrypt start
    /////////////
    private void OnLoadIapNetDataSuccess()
    {
        // Saves the url in PlayerData so OnLoadIapNetDataFail can retry it if later net data
        // fails. GetBytes still reads a cached copy first.
        var initUrl = AppFacade.Instance.GetDataManager().IapData.data.initUrl;
        AppFacade.Instance.GetDataManager().PlayerData.IapNetUrl = initUrl;
        AppFacade.Instance.GetDownloadManager().GetBytes(initUrl, OnRequestIapConfigResponse);
    }

    /// <summary>
    /// Retries the url saved by an earlier success; with none saved, nothing is requested and no
    /// event is raised.
    /// </summary>
    private void OnLoadIapNetDataFail()
    {
        var initUrl = AppFacade.Instance.GetDataManager().PlayerData.IapNetUrl;
        if (!string.IsNullOrEmpty(initUrl))
            AppFacade.Instance.GetDownloadManager().GetBytes(initUrl, OnRequestIapConfigResponse);
    }

    /// <summary>
    /// Null bytes are dropped without a log. No state or event is touched here. Only a successful
    /// decrypt and parse replaces DataManager.IapEncryptData, so a failure keeps the previous
    /// value.
    /// </summary>
    private void OnRequestIapConfigResponse(byte[] bytes)
    {
        if (bytes == null)
            return;
        IapEncryptData jsIapData = null;
        try
        {
            var str = DESEncrypt.DesDecryptECB(Encoding.UTF8.GetString(bytes));
            jsIapData = JsonConvert.DeserializeObject<IapEncryptData>(str);
            DebugInfo("iap加密文件加载成功");
        }
        catch (Exception ex)
        {
            // Deletes the cached IAP file so the next GetBytes call downloads it again.
            DebugInfo("解析失败，如果有本地文件，先删除本地文件");
            var initUrl = AppFacade.Instance.GetDataManager().PlayerData.IapNetUrl;
            AppFacade.Instance.GetDownloadManager().DelLocalFile(initUrl);
            Log.Exception(ex);
        }

        if (jsIapData != null)
        {
            DebugInfo("iap加密配置加载成功");
            AppFacade.Instance.GetDataManager().IapEncryptData = jsIapData;
        }
        else
            DebugInfo("iap加密配置加载失败");
    }

    /////////////////////////////
    // iap_encrypt end
    /////////////////////////////

    private void DebugInfo(string str)
    {
        // Wraps the tag and message in a rich-text color tag before logging.
        Log.InfoFormat("<color=#008000ff>{0}: {1}</color>", m_LogTag, str);
    }
}
