/*
 * Loads the pass-level reward config in two steps: the shipped file first, then the online copy.
 * The local callback stores the data, raises PassLevelRewardConfigDataInit with true, sets
 * loadLocalConfig and starts the online request, so a later Execute on the same instance goes
 * straight online. A valid online reply replaces the data, raises the same event with false and
 * removes the "config_passlevel" binding.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;
using BetaLog;
using Newtonsoft.Json;

public class PassLevelCommand : ICommand
{
    private bool loadLocalConfig = false;
    public void Execute()
    {
        Log.Info("~~~~~~~~~~~~~~PassLevelCommand Start~~~~~~~~~~~~~~~~");

        if(!loadLocalConfig){
            LoadBundleConfig();
        }else{
            LoadOnlineConfig();
        }
    }

    public void LoadBundleConfig()
    {
        string levelRewardConfigPath = string.Format("{0}/{1}", "config", "level_reward_config");
        AppFacade.Instance.GetResourceManager().LoadLocalAssetAsync<TextAsset>(levelRewardConfigPath, "level_reward_config", OnLoadLevelRewardConfig);
    }

    void OnLoadLevelRewardConfig(TextAsset asset)
    {
        loadLocalConfig = true;
        AppFacade.Instance.GetDataManager().PasslevelRewardData = JsonConvert.DeserializeObject<PassLevelRewardData>(asset.text);
        EventUtil.EventDispatcher.TriggerEvent(GlobalEvents.PassLevelRewardConfigDataInit, true);
        LoadOnlineConfig();
    }

    private void LoadOnlineConfig(){
        string url = ConsoleManager._instacne.UseTestURL ? "http://test.puzzlehost.example/api/wordMania/initConfig" : "http://live.puzzlehost.example/api/wordMania/initConfig";
        AppFacade.Instance.GetDownloadManager().PostForm(url, WWWFormUtils.GetPasslevelForm(), OnLoadNetData, OnLoadNetError);
    }

    private void OnLoadNetData(string text, Dictionary<string, string> responseheaders)
    {
        Log.Info("PassLevelRewardData 在线配置获取成功" + text);
        // Replies of 30 characters or fewer, and any exception while applying one, go to
        // OnLoadNetError, which only logs. The binding then stays in place.
        if (text.Length > 30)//随便设置
        {
            try
            {
                PassLevelRewardResponseData responseData = JsonConvert.DeserializeObject<PassLevelRewardResponseData>(text);
                AppFacade.Instance.GetDataManager().PasslevelRewardData = responseData.data;
                EventUtil.EventDispatcher.TriggerEvent(GlobalEvents.PassLevelRewardConfigDataInit, false);
                CommandBinder.RemoveBinding("config_passlevel");
            }
            catch (Exception e)
            {
                OnLoadNetError("异常：" + e.Message);
                Log.Exception(e);
            }
        }else{
            OnLoadNetError("内容丢失" + text);
        }
    }

    private void OnLoadNetError(string error)
    {
        Log.Error("PassLevelRewardData在线配置获取失败"+error);
    }

} // class PassLevelCommand

/// <summary>
/// Envelope of the online reply; only data is read here.
/// </summary>
class PassLevelRewardResponseData
{
    public PassLevelRewardData data;
    public int code;
}
