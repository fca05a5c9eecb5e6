/*
 * Chooses and applies the word-library A/B group. When no "WordLibABconfig" preference exists, it
 * fetches the A and B weights online, draws and stores a group, then starts a word-library update
 * with 1.0. Once the key exists, it goes straight to an update with 10.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;
using BetaLog;
using Newtonsoft.Json;

public class LevelUpdateCommand : ICommand
{
    public void Execute()
    {
        if (!UPlayerPrefs.HasKey("WordLibABconfig"))
        {
            LoadOnlingConfig();
        }
        else
        {
            AppFacade.Instance.AddManager<AssetBundleManager>("AssetBundleManager").
                UpdateWordLib(10f);
        }
    }

    void LoadOnlingConfig()
    {
        string url = ConsoleManager._instacne.UseTestURL ?
            "http://test.puzzlehost.example/api/wordMania/initConfig" : "http://live.puzzlehost.example/api/wordMania/initConfig";
        AppFacade.Instance.GetDownloadManager().PostForm(url, WWWFormUtils.GetLevelABForm(), OnLoadNetData, OnLoadNetError);
    }

    private void OnLoadNetData(string text, Dictionary<string, string> responseheaders)
    {
        Log.Info("词库升级 在线配置获取成功" + text);

        if (text.Length > 30)//随便设置
        {
            LevelUpdateData _LevelUpdateData = JsonConvert.DeserializeObject<LevelUpdateData>(text);
            // Without data no group is stored, so the key stays absent and the next Execute
            // fetches again. The update still starts.
            if (_LevelUpdateData.data != null)
            {
                RandomAB(_LevelUpdateData.data.AWeight, _LevelUpdateData.data.BWeight);
            }
            AppFacade.Instance.AddManager<AssetBundleManager>("AssetBundleManager").UpdateWordLib(1.0f);
        }
    }

    private void RandomAB(int A, int B)
    {
        // Range(0, A + B) returns an int from 0 to A+B-1, and values of B or more pick A, so A is
        // chosen with probability A/(A+B). With A=3 and B=1, keys 1 to 3 give A and key 0 gives B.
        int _key = UnityEngine.Random.Range(0, A + B);
        if (_key >= B)
        {
            UPlayerPrefs.SetString("WordLibABconfig", "A");
        }
        else
        {
            UPlayerPrefs.SetString("WordLibABconfig", "B");
        }
        ReportDataManager.Words_group_new();
    }

    private void OnLoadNetError(string error)
    {
        Log.Error("Bonus在线配置获取失败");
    }
} // class LevelUpdateCommand

//以下脚本解析用
public class LevelUpdateData
{
    [JsonProperty("data")]
    public LevelABData data;
}

public class LevelABData
{
    public int AWeight;
    public int BWeight;
}
