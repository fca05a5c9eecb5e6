/*
 * Runs the "game_start" stage. It registers the core managers (download, data, resource, business
 * config, network, level reward, key event) with the app facade, then sends two first-open report
 * events. Later stages fetch these managers through AppFacade getters, so this stage must run
 * before them.
 */
using System;
using UnityEngine;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;
using BetaLog;

public class AppStartUpCommand : ICommand
{
    public void Execute()
    {
        Log.Info("~~~~~~~~~~~~~~AppStartUpCommand Start~~~~~~~~~~~~~~~~");
        Log.Info("初始化Manager...");
        AppFacade.Instance.AddManager<DownLoadManager>("DownloadManager");
        AppFacade.Instance.AddManager<DataManager>("DataManager");
        AppFacade.Instance.AddManager<ResourceManager>("ResourceManager");
        AppFacade.Instance.AddManager<BusinessConfigManager>("BusinessConfigManager");
        AppFacade.Instance.AddManager<NetWorkManager>("NetWorkManager");
        AppFacade.Instance.AddManager<LevelRewardManager>("LevelRewardManager");
        AppFacade.Instance.AddManager<KeyEventManager>("KeyEventManager");

        ReportDataManager.teach_firstopen();
        ReportDataManager.teach_home_loaded_start();
    }

} // class AppStartUpCommand
