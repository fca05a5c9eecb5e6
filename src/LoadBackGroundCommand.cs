/*
 * Fetches the online background list, sorts it by level and stores it in the data manager. It then
 * starts caching the background textures for the player's current chapter so they are ready before
 * use.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;


using BetaLog;

using UnityEngine.UI;
using UnityEngine.SceneManagement;

class LoadBackGroundCommand : ICommand
{
    int m_LevelCount = 100;
    public void Execute()
    {
        Log.Info("~~~~~~~~~~~~~~LoadBackGroundCommand Start~~~~~~~~~~~~~~~~");

        AppFacade.Instance.GetDownloadManager().GetString("http://live.puzzlehost.example/api/wordMania/onlineimg?platform=com.games.wordswitch.android.en", OnLoadBgLoadSucess, OnLoadBgLoadError);
    }



    private void OnLoadBgLoadSucess(string text, Dictionary<string, string> responseHeaders)
    {
        Log.Info("背景图片:" + text);
        OnlineBackgroundList list = JsonConvert.DeserializeObject<OnlineBackgroundList>(text);
        list.SortByLevel();
        AppFacade.Instance.GetDataManager().ListBackgroundData = list;
        //聚合页优先下载当前以及当前2关的模式背景
        uint chapter = (uint)AppFacade.Instance.GetDataManager().LevelData.currentChapter;
        List<string> urlList= list.GetListUrlByChapter(chapter);
        for (int i = 0; i < urlList.Count; i++)
        {
            // The null callback means nothing waits here for the download; the texture is only
            // cached for later use.
            AppFacade.Instance.GetResourceManager().CacheTexture(urlList[i], null);
        }
    }

    private void OnLoadBgLoadError(string error)
    {
        
    }


}//class
