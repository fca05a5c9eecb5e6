/*
 * Calls into the app's Java device helper: version code and e-mail. Network reachability comes
 * from Unity.
 */
using System;
using BetaLog;
using UnityEngine;

/// <summary>
/// Keeps the Java helper class and the current activity in static fields, so one lookup serves
/// every later call; GetVersionCode and SendEmail run Init themselves while m_DeviceUtil is still
/// null.
/// </summary>
public static class PlatformUtil
{
    private const string DeviceUtilClassName = "com.words.game.wordguess.util.DeviceUtil";
    private static AndroidJavaClass m_DeviceUtil;
    private static AndroidJavaObject m_Activity;

    public static void Init()
    {
        try
        {
            // If loading the class throws, the exception is logged and m_DeviceUtil stays null, so
            // the next helper call tries Init again.
            m_DeviceUtil = new AndroidJavaClass(DeviceUtilClassName);
            m_Activity = new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity");
        }
        catch (Exception ex)
        {
            Log.Exception(ex);
        }
    }

    public static bool GetNetReachAble()
    {
        // Any reachability other than NotReachable counts, carrier data or local network alike.
        return Application.internetReachability != NetworkReachability.NotReachable;
    }

    public static int GetVersionCode()
    {
        if (m_DeviceUtil == null)
            Init();
        try
        {
            // If Init failed and m_DeviceUtil is still null, the call throws here, is caught, and
            // gives 0.
            return m_DeviceUtil.CallStatic<int>("getVersionCode", m_Activity);
        }
        catch (Exception ex)
        {
            Log.Exception(ex);
            return 0;
        }
    }

    public static void SendEmail(string subject, string body, string to)
    {
        if (m_DeviceUtil == null)
            Init();
        try
        {
            // A failure is only logged; the caller gets no signal that the e-mail was not sent.
            m_DeviceUtil.CallStatic("sendEmail", m_Activity, subject, body, to);
        }
        catch (Exception ex)
        {
            Log.Exception(ex);
        }
    }
}
