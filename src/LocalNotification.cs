/*
 * Wraps a Java notification helper class through Unity's JNI bridge so the game can schedule,
 * cancel and query Android local notifications and ask for permission. The Java class and the
 * current Unity activity are each looked up once on first use and cached in static fields. Every
 * call sits in a try block that discards exceptions, so callers never see a failure.
 */
using System;
using UnityEngine;

public class LocalNotification
{
    private static readonly string NotificationUtilClassName = "com.words.game.wordguess.notify.NotificationUtil";

    private static AndroidJavaClass _NotificationUtil;

    private static AndroidJavaClass NotificationUtil
    {
        get
        {
            if (_NotificationUtil == null)
                _NotificationUtil = new AndroidJavaClass(NotificationUtilClassName);

            return _NotificationUtil;
        }
    }

    private static AndroidJavaObject _curActivity;

    private static AndroidJavaObject CurActivity
    {
        get
        {
            if (_curActivity == null)
            {
                AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
                _curActivity = jc.GetStatic<AndroidJavaObject>("currentActivity");
            }

            return _curActivity;
        }
    }

    public static void SendNotification(int id, TimeSpan delay, int durationSecs, string title, string message,string Notifytype = "", string subTitle="")
    {
        // Converts the delay to whole milliseconds, truncating fractions; a 90-second TimeSpan
        // becomes 90000.
        SendNotification(id, (long)delay.TotalMilliseconds, durationSecs, title, message, Notifytype, subTitle);
    }

    public static void SendNotification(int id, long delayMs, int durationSecs, string title, string message, string Notifytype="", string subTitle="")
    {
        try
        {
            // The color is packed as 0xRRGGBB for Java: 255*65536 + 68*256 + 68 = 16729156, which
            // is 0xFF4444.
            var color = new Color32(0xff, 0x44, 0x44, 0xff);
            // Only the empty string drops the trailing type argument; null still takes this
            // branch. Both calls also pass the app identifier and the current level, read from the
            // data manager at scheduling time.
            if (Notifytype != string.Empty)
            {
                NotificationUtil.CallStatic("sendNotification", delayMs, durationSecs, id, title, message, message, 1, 1, 1,
                "app_icon", "small_icon", color.r * 256 * 256 + color.g * 256 + color.b, Application.identifier,
                AppFacade.Instance.GetDataManager().LevelData.currentLevel.ToString(), Notifytype);
            }
            else
            {
                NotificationUtil.CallStatic("sendNotification", delayMs, durationSecs, id, title, message, message, 1, 1, 1,
                "app_icon", "small_icon", color.r * 256 * 256 + color.g * 256 + color.b, Application.identifier,
                AppFacade.Instance.GetDataManager().LevelData.currentLevel.ToString());
            }
        }
        catch (Exception e)
        {
        }
    }

    public static void CancelNotificationById(int id)
    {
        try
        {
            NotificationUtil.CallStatic("cancelNotification", id);
        }
        catch (Exception e)
        {
        }
    }

    public static void CanvelAllLocalNotification()
    {
    }

    private const string PermissionAskedKey = "push_permission_asked";

    /// <summary>
    /// 1 allowed, 0 refused, 2 not allowed and the permission never asked for.
    /// </summary>
    public static int GetNotificationState()
    {
        try
        {
            // A failed call also yields 0, so 0 cannot tell disabled from unavailable.
            if (NotificationUtil.CallStatic<Boolean>("isNotificationEnabled",CurActivity))
                return 1;
            return UPlayerPrefs.GetBool(PermissionAskedKey, false) ? 0 : 2;
        }
        catch (Exception e)
        {
            return 0;
        }
    }

    /// <summary>
    /// 请求推送权限
    /// </summary>
    public static void RequestPushAuthentication()
    {
        UPlayerPrefs.SetBool(PermissionAskedKey, true);
        try
        {
            NotificationUtil.CallStatic("requestPermission", CurActivity);
        }
        catch (Exception e)
        {
        }
    }

    /// <summary>
    /// 关闭推送权限
    /// </summary>
    public static void RemovePushAuthentication()
    {
        try
        {
            // Despite the method's name, this only calls the Java cancelAllNotification method
            // with no arguments.
            NotificationUtil.CallStatic("cancelAllNotification");
        }
        catch (Exception e)
        {
            
        }
        
    }

    /// <summary>
    /// 打开设置
    /// </summary>
    public static void GoToPushSetting()
    {
    }
}
