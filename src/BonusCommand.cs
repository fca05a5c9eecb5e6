/*
 * Loads the bonus config from two sources started together: an online request and an async load of
 * the shipped file. Both results land in the data manager's bonusData. The local callback writes
 * only while bonusData.dataType is 0, then sets it to 1. The online callback sets dataType to 2
 * and overwrites whatever is there, so a later shipped file cannot replace online data. Only the
 * online path removes the "config_bonus" binding.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;
using BetaLog;
using Newtonsoft.Json;

public class BonusCommand : ICommand
{
    public void Execute()
    {
        Log.Info("~~~~~~~~~~~~~~BonusCommand Start~~~~~~~~~~~~~~~~");

        LoadOnlingConfig();
        Log.Info("bonus 在线配置开始请求");

        LoadBonusData();
    }

    private void LoadBonusData()
    {
        string bonusConfigPath = string.Format("{0}/{1}", "config", "bonus_config");
        AppFacade.Instance.GetResourceManager().LoadLocalAssetAsync<TextAsset>(bonusConfigPath, "bonus_config", OnLoadBonusConfig);
    }

    void OnLoadBonusConfig(TextAsset asset)
    {
        Log.Info("bonus config"+asset.text);
        if(AppFacade.Instance.GetDataManager().bonusData.dataType == 0){
            AppFacade.Instance.GetDataManager().bonusData.bonusonlineData = JsonConvert.DeserializeObject<BonusOnlineData>(asset.text);
            AppFacade.Instance.GetDataManager().bonusData.ReInit();
            AppFacade.Instance.GetDataManager().bonusData.dataType =1;
        }
    }

    void LoadOnlingConfig()
    {
        string url = ConsoleManager._instacne.UseTestURL ?
            "http://test.puzzlehost.example/api/wordMania/initConfig" : "http://live.puzzlehost.example/api/wordMania/initConfig";
        AppFacade.Instance.GetDownloadManager().PostForm(url, WWWFormUtils.GetBonusForm(), OnLoadNetData, OnLoadNetError);
    }

    private void OnLoadNetData(string text, Dictionary<string, string> responseheaders)
    {
        Log.Info("bonus 在线配置获取成功"+ text);
        
        // Replies of 30 characters or fewer are ignored and the binding stays in place. For
        // example, a 20-character reply changes nothing.
        if (text.Length > 30)//随便设置
        {
            AppFacade.Instance.GetDataManager().bonusData.dataType =2;
            BonusData responseData = JsonConvert.DeserializeObject<BonusData>(text);
            AppFacade.Instance.GetDataManager().bonusData.bonusonlineData = responseData.bonusonlineData;
            AppFacade.Instance.GetDataManager().bonusData.ReInit();
            CommandBinder.RemoveBinding("config_bonus");
        }
    }

    private void OnLoadNetError(string error)
    {
        Log.Error("Bonus在线配置获取失败");
    }

} // class BonusCommand
