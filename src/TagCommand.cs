/*
 * Fetches the online tag config. When the reply is longer than 30 characters, it stores the reply
 * as tagData, marks it loaded online, removes "config_tag" and raises LoadServerJson. Shorter
 * replies and errors only log, leaving tagData and the binding as they were.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;
using BetaLog;
using Newtonsoft.Json;

public class TagCommand : ICommand
{
    public void Execute()
    {
        Log.Info("tag data 开始获取在线配置");
        LoadOnlingConfig();
    }

    void LoadOnlingConfig()
    {
        string url = ConsoleManager._instacne.UseTestURL ?
            "http://test.puzzlehost.example/api/wordMania/initConfig" : "http://live.puzzlehost.example/api/wordMania/initConfig";
        AppFacade.Instance.GetDownloadManager().PostForm(url, WWWFormUtils.GetTagForm(), OnLoadNetData, OnLoadNetError);
    }

    private void OnLoadNetData(string text, Dictionary<string, string> responseheaders)
    {
        Log.Info("tag 在线配置获取成功" + text);

        if (text.Length > 30)//随便设置
        {
            AppFacade.Instance.GetDataManager().tagData = JsonConvert.DeserializeObject<TagData>(text);
            // The flag is set on the newly deserialized object, so this must follow the assignment
            // above.
            AppFacade.Instance.GetDataManager().tagData.loadonlineConfig = true;
            CommandBinder.RemoveBinding("config_tag");
            EventUtil.EventDispatcher.TriggerEvent(GlobalEvents.LoadServerJson);
        }
    }

    private void OnLoadNetError(string error)
    {
        Log.Error("Tag在线配置获取失败");
    }
}
