/*
 * Runs the "sdk_load" stage. It registers a second group of service managers with the app facade
 * and initializes the Facebook and platform helpers. It then dispatches "game_loadscene" and
 * removes its own binding.
 */
using System;
using UnityEngine;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;
using BetaLog;

public class AppSdkCommand : ICommand
{
    public void Execute()
    {
        Log.Info("~~~~~~~~~~~~~~AppSdkCommand Start~~~~~~~~~~~~~~~~");
        AppFacade.Instance.AddManager<AdManager>("AdManager");
        AppFacade.Instance.AddManager<AppRestartManager>("AppRestartManager");
        AppFacade.Instance.AddManager<PromoteManager>("PromoteManager");
        AppFacade.Instance.AddManager<AppsflyerManager>("AppsflyerManager");
        AppFacade.Instance.AddManager<TimersManager>("TimersManager");
        AppFacade.Instance.AddManager<PurchaserManager>("PurchaserManager");
        AppFacade.Instance.AddManager<AssetBundleManager>("AssetBundleManager");
        AppFacade.Instance.AddManager<SceneLoadManager>("SceneLoadManager");
        AppFacade.Instance.AddManager<LocalNotiManager>("LocalNotification");

        FacebookManager.Init();
        PlatformUtil.Init();

        // Scene loading is triggered only after every manager above has been added and the helpers
        // initialized.
        CommandBinder.DispatchBinding("game_loadscene");
        CommandBinder.RemoveBinding("sdk_load");
    }

} // class AppSdkCommand
