/*
 * Shows the Home dialog, then checks Facebook state. It queues a login prompt for users who are
 * not logged in, or replaces the current dialog with the login success dialog for logged-in users
 * who have not claimed coins.
 */
using System;
using BetaLog;
using UnityEngine;
using Object = UnityEngine.Object;

public class HomeSceneCommand : ICommand
{
    /// <summary>
    /// Limits the login prompt to one showing per command instance.
    /// </summary>
    private bool m_IsShowFbTips = false;

    public void Execute()
    {
        Log.Info("~~~~~~~~~~~~~~~HomeSceneCommand Start~~~~~~~~~~~~~~~~~");
        UiManager.Instance.ShowDialogFromCacheDictionary("Home");

        if (FacebookManager.FbIsInitialized && !FacebookManager.FbIsLoggedIn && !m_IsShowFbTips)
        {
            m_IsShowFbTips = true;
            UiManager.Instance.ShowDialog(DialogType.FbLoginTipDialog, DialogShow.QUEUE, null);
        }

        if (FacebookManager.FbIsInitialized && FacebookManager.FbIsLoggedIn && !AppFacade.Instance.GetDataManager().PlayerData.FacebookIsClaimCoins)
        {
            UiManager.Instance.ShowDialog(DialogType.FbLoginSuccess, DialogShow.REPLACE_CURRENT, null);
        }
    }
}
