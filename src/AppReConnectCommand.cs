/*
 * Handles "game_reconnect" by logging a reconnect notice and asking the Facebook manager to
 * reactivate the app.
 */
using System;
using UnityEngine;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;
using BetaLog;

internal class AppReConnectCommand : ICommand
{
    public void Execute()
    {
        Log.Info("正在重新连接网络...");
        FacebookManager.FBReActivateApp();
    }

} // class AppReConnectCommand
