/*
 * Bridges game code to the native Android ad library through Unity's JNI wrappers. It calls
 * methods on a singleton manager instance or static methods on a utility class. The three Java
 * handles are created on first use and cached in static fields for the life of the process. Every
 * public call catches any Java or lookup failure and logs it through BetaLog instead of throwing.
 * After a failure, ready checks answer false and the banner height falls back to a fixed value.
 */
using System;
using UnityEngine;


public class AdForAndroid
{
    private static readonly string AdManagerClassName   = "com.valdazo.adlib.ADManager";
    private static readonly string AdUtilClassName      = "com.words.game.wordguess.ads.AdUtil";
    private static readonly string UNITY_PLAYER_CLASS_NAME = "com.unity3d.player.UnityPlayer";
    /// <summary>
    /// Filled by the properties below. Null means the handle has not been created yet, or that the
    /// last attempt to create it threw.
    /// </summary>
    private static          AndroidJavaObject _adManager         = null;
    private static          AndroidJavaObject _adUtil            = null;
    private static          AndroidJavaObject _curActivity       = null;

    /// <summary>
    /// Gets the manager through its static getInstance on first access. If the lookup throws, the
    /// field stays null and the exception reaches the calling method's catch, so the next call
    /// tries again.
    /// </summary>
    private static AndroidJavaObject AdManager
    {
        get
        {
            if (_adManager == null)
            {
                AndroidJavaClass adManageClass = new AndroidJavaClass(AdManagerClassName);
                _adManager = adManageClass.CallStatic<AndroidJavaObject>("getInstance");
            }
            return _adManager;
        }
    }

    /// <summary>
    /// Holds the utility class itself, not an instance. AndroidJavaClass derives from
    /// AndroidJavaObject, and every use of this handle goes through CallStatic.
    /// </summary>
    private static AndroidJavaObject AdUtil
    {
        get
        {
            if (_adUtil == null)
            {
                _adUtil = new AndroidJavaClass(AdUtilClassName);
            }
            return _adUtil;
        }
    }

    /// <summary>
    /// The Unity player's current activity, fetched once and passed to the native showBanner and
    /// getBannerHeightInPixels calls.
    /// </summary>
    private static AndroidJavaObject CurActivity
    {
        get
        {
            if (_curActivity == null)
            {
                AndroidJavaClass jcActivity = new AndroidJavaClass(UNITY_PLAYER_CLASS_NAME);
                _curActivity = jcActivity.GetStatic<AndroidJavaObject>("currentActivity");
            }

            return _curActivity;
        }
    }

    // 初始化广告
    public static void InitAd()
    {
        try
        {
            AdUtil.CallStatic("initAdLib");
        }
        catch (Exception e)
        {
            LogError("Not find initAdLib static methord at " + AdUtilClassName);
            LogException(e);
        }
    }

    /// <summary>
    /// Interstitial loading and display go through the manager instance, keyed by location.
    /// Rewarded video and banner loading go through static utility calls that take no location.
    /// </summary>
    public static void LoadAd(string location)
    {
        try
        {
            AdManager.Call("loadAd", location);
        }
        catch (Exception e)
        {
            LogError("Not find loadAd methord at " + AdManagerClassName);
            LogException(e);
        }
    }

    public static void LoadRewardVideo()
    {
        try
        {
            AdUtil.CallStatic("loadRewardVideoAd");
        }
        catch (Exception e)
        {
            LogError("Not find loadRewardVideoAd static methord at " + AdUtilClassName);
            LogException(e);
        }
    }

    public static void LoadBanner()
    {
        try
        {
            AdUtil.CallStatic("loadBanner");
        }
        catch (Exception e)
        {
            LogError("Not find loadBanner static methord at " + AdUtilClassName);
            LogException(e);
        }
    }

    public static void ShowInterstitial(string location)
    {
        try
        {
            AdManager.Call("showInterstitial", location);
        }
        catch (Exception e)
        {
            LogError("Not find showInterstitial methord at " + AdManagerClassName);
            LogException(e);
        }
    }

    public static void ShowRewardVideo()
    {
        try
        {
            AdUtil.CallStatic("showRewardVideo");
        }
        catch (Exception e)
        {
            LogError("Not find showRewardVideo static methord at " + AdUtilClassName);
            LogException(e);
        }
    }

    /// <summary>
    /// Same static entry point as the parameterless overload, with the location passed on to the
    /// native method.
    /// </summary>
    public static void ShowRewardVideo(string location)
    {
        try
        {
            AdUtil.CallStatic("showRewardVideo", location);
        }
        catch (Exception e)
        {
            LogError("Not find showRewardVideo static methord at " + AdUtilClassName);
            LogException(e);
        }
    }

    /// <summary>
    /// Unlike the parameterless overload, this goes through the manager instance and passes both
    /// the cached activity and the location.
    /// </summary>
    public static void ShowBanner(string location)
    {
        try
        {
            AdManager.Call("showBanner", CurActivity, location);
        }
        catch (Exception e)
        {
            LogError("Not find showBanner methord at " + AdManagerClassName);
            LogException(e);
        }
    }

    public static void ShowBanner()
    {
        try
        {
            AdUtil.CallStatic("showBanner");
        }
        catch (Exception e)
        {
            LogError("Not find showBanner static methord at " + AdUtilClassName);
            LogException(e);
        }
    }
    public static void HideBanner()
    {
        try
        {
            AdManager.Call("hideBanner");
        }
        catch (Exception e)
        {
            LogError("Not find hideBanner methord at " + AdManagerClassName);
            LogException(e);
        }
    }

    /// <summary>
    /// Any exception yields false, including a failed lookup of the manager. Callers therefore
    /// cannot tell a missing library from an ad that is simply not loaded.
    /// </summary>
    public static bool IsAdReady(string location)
    {
        try
        {
            return AdManager.Call<bool>("isReady", location);
        }
        catch (Exception e)
        {
            LogError("Not find isReady methord at " + AdManagerClassName);
            LogException(e);
            return false;
        }
    }

    public static bool IsRewardVideoAdReady()
    {
        try
        {
            return AdUtil.CallStatic<bool>("isRewardedVideoReady");
        }
        catch (Exception e)
        {
            LogError("Not find isRewardedVideoReady static methord at " + AdUtilClassName);
            LogException(e);
            return false;
        }
    }

    public static bool IsBannerReady()
    {
        try
        {
            return AdUtil.CallStatic<bool>("isBannerReady");
        }
        catch (Exception e)
        {
            LogError("Not find isBannerReady static methord at " + AdUtilClassName);
            LogException(e);
            return false;
        }
    }

    public static void SetAdEnable(bool bEnable)
    {
        try
        {
            AdManager.Call("setAdEnable", bEnable);
        }
        catch (Exception e)
        {
            LogError("Not find setAdEnable methord at " + AdManagerClassName);
            LogException(e);
        }
    }

    public static void SetUserType(String userTag)
    {
        try
        {
            AdManager.Call("setUserType", userTag);
        }
        catch (Exception e)
        {
            LogError("Not find setUserType methord at " + AdManagerClassName);
            LogException(e);
        }
    }

    /// <summary>
    /// Invokes getBannerHeightInPixels as a static method through the manager handle, passing the
    /// activity. On any failure it returns 150 pixels instead of throwing.
    /// </summary>
    public static int GetBannerHeight()
    {
        try
        {
            return AdManager.CallStatic<int>("getBannerHeightInPixels", CurActivity);
        }
        catch (Exception e)
        {
            LogError("Not find getBannerHeightInPixels static methord at " + AdManagerClassName);
            LogException(e);
            return 150;
        }
    }

    /// <summary>
    /// Takes the interval in seconds and sends milliseconds, so 30 becomes 30000. Both native calls
    /// share one try block, so if the first throws, the max-times call is skipped and a single
    /// error is logged.
    /// </summary>
    public static void SetInterstitialConfig(int intrvalTime, int maxTimes)
    {
        try
        {
            AdManager.Call("setInterstitialInervalTime", intrvalTime * 1000);
            AdManager.Call("setInterstitialMaxShowTimes", maxTimes);
        }
        catch (Exception e)
        {
            LogError("Not find setInterstitialInervalTime methord at " + AdManagerClassName);
            LogException(e);
        }
    }

    public static void SetGameLevel(int level)
    {
        try
        {
            AdUtil.CallStatic("setGameLevel", level);
        }
        catch (Exception e)
        {
            LogError("Not find setGameLevel static methord at " + AdUtilClassName);
            LogException(e);
        }
    }

    /// <summary>
    /// Thin wrappers over BetaLog.Log, used by every catch block in this class.
    /// </summary>
    private static void LogInfo(String info)
    {
        BetaLog.Log.Info(info);
    }

    private static void LogError(String error)
    {
        BetaLog.Log.Error(error);
    }

    private static void LogException(Exception e)
    {
        BetaLog.Log.Exception(e);
    }
}
