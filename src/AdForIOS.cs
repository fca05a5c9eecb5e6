/*
 * Holds only an empty constructor and private helpers that detect the iPhone player and forward
 * messages to BetaLog.
 */
using System;
using UnityEngine;

public class AdForIOS
{
    public AdForIOS()
    {

    }

    private static bool IsIPhonePlayer()
    {
        return Application.platform == RuntimePlatform.IPhonePlayer;
    }

    private static void DebugLog(String log)
    {
        BetaLog.Log.Info(log);
    }

    private static void DebugLogError(String error)
    {
        BetaLog.Log.Error(error);
    }
}
