/*
 * Loads the hint user-guide animation data by starting an online request and a shipped-asset load
 * together. An online reply that carries data overwrites hintUserGuideOnlineData. The shipped file
 * fills that field only while it is still null, so online data wins in either arrival order. Only
 * the online path removes the "config_hintUserGuide" binding.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;
using BetaLog;
using Newtonsoft.Json;

public class HintUserGuideCommand : ICommand
{
    public void Execute()
    {
        Log.Info("~~~~~~~~~~~~~~HintUserGuideCommand Start~~~~~~~~~~~~~~~~");

        LoadOnlingConfig();
        Log.Info("HintUserGuide 在线配置开始请求");

        LoadHintUserGuideData();
    }

    private void LoadHintUserGuideData()
    {
        string hintUserGuideConfigPath = string.Format("{0}/{1}", "config", "hintUserGuide_config");
        AppFacade.Instance.GetResourceManager().LoadLocalAssetAsync<TextAsset>(hintUserGuideConfigPath, "hintUserGuide_config", OnLoadHintUserGuideConfig);
    }

    void OnLoadHintUserGuideConfig(TextAsset asset)
    {
        Log.Info("HintUserGuide config" + asset.text);
        // The shipped config is the default: it does not replace the online one that came first.
        if (AppFacade.Instance.GetDataManager().HintUserGuideData.hintUserGuideOnlineData == null)
            AppFacade.Instance.GetDataManager().HintUserGuideData.hintUserGuideOnlineData = JsonConvert.DeserializeObject<HintUserGuideOnlineData>(asset.text);
    }

    void LoadOnlingConfig()
    {
        // This endpoint is shared with the bonus, level update, pass-level and tag commands; only
        // the posted form differs.
        string url = ConsoleManager._instacne.UseTestURL ? "http://test.puzzlehost.example/api/wordMania/initConfig" : "http://live.puzzlehost.example/api/wordMania/initConfig";
        AppFacade.Instance.GetDownloadManager().PostForm(url, WWWFormUtils.GetHintUserGuideForm(), OnLoadNetData, OnLoadNetError);
    }

    private void OnLoadNetData(string text, Dictionary<string, string> responseheaders)
    {
        Log.InfoFormat("<color=#008000ff>{0}: HintUserGuide 在线配置获取成功</color>", text);

        var hintUserGuide_superData = JsonConvert.DeserializeObject<HintUserGuideNetSuperData>(text);
        if (hintUserGuide_superData.data != null)
        {
            AppFacade.Instance.GetDataManager().HintUserGuideData.hintUserGuideOnlineData = hintUserGuide_superData.data;
        }

        // The binding is removed after any successful reply, even one with null data. In that case
        // the shipped default remains the data used.
        CommandBinder.RemoveBinding("config_hintUserGuide");
    }

    private void OnLoadNetError(string error)
    {
        Log.Error("HintUserGuide在线配置获取失败");
    }
}
