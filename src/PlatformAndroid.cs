/*
 * Device facts from the app's Java device helper, and whether this is a release build (a debug
 * build talks to the test server and shows the console).
 */
using System;
using BetaLog;
using UnityEngine;

public static class PlatformAndroid
{
    public static bool AppIsRelease()
    {
        return !Debug.isDebugBuild;
    }

    public static string GetImeiData()
    {
        return CallDeviceUtil("getImei");
    }

    public static string GetAndroidId()
    {
        return CallDeviceUtil("getAndroidId");
    }

    private static string CallDeviceUtil(string method)
    {
        try
        {
            var activity = new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity");
            return new AndroidJavaClass("com.words.game.wordguess.util.DeviceUtil").CallStatic<string>(method, activity);
        }
        catch (Exception ex)
        {
            Log.Exception(ex);
            return string.Empty;
        }
    }
}
