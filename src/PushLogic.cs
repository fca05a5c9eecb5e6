/*
 * Counts completed sign-ins in persistent prefs and, at chosen counts, asks the player to turn on
 * push notifications. Its static helpers read the OS notification state and choose the matching
 * dialog or permission request, and the notification toggle calls them too.
 */
using EventUtil;
using UnityEngine;

public class PushLogic : MonoBehaviour
{
    int signedCount;

    void Start()
    {
        signedCount = UPlayerPrefs.GetInt("signCountKey");
        BetaLog.Log.Info("签到次数 >>>> " +signedCount);
        EventDispatcher.AddEventListener(GlobalEvents.SignFinished, HandlePush);
    }
    void OnDestroy()
    {
        EventDispatcher.RemoveEventListener(GlobalEvents.SignFinished, HandlePush);
    }

    public void HandlePush()
    {
        // Incremented and saved before the check, so the stored count already includes this
        // sign-in.
        signedCount++;
        BetaLog.Log.Info("finish sign "+signedCount);
        UPlayerPrefs.SetInt("signCountKey", signedCount);
        // Prompts on sign-ins 1 and 2, then on multiples of 7 such as 7, 14 and 21; counts 3
        // through 6 are skipped.
        if (signedCount == 1 || signedCount == 2 || (signedCount > 2 && signedCount % 7 == 0))
        {
            OpenPush();
        }
    }
    
    public static void OpenPush()
    {
        int state = LocalNotification.GetNotificationState();
        //不允许则显示弹窗
        if (state == 0)
        {
            UiManager.Instance.ShowDialog(DialogType.PushDisAbleDialog, DialogShow.REPLACE_CURRENT, null);
        }
        //允许但不推送
        else if (state == 1)
        {
            // Prompts only when the OS allows notifications but the player's own setting is off.
            if (!AppFacade.Instance.GetDataManager().PlayerData.NotificationIsOn)
                UiManager.Instance.ShowDialog(DialogType.PushDialog, DialogShow.REPLACE_CURRENT, null);
        }
        //未询问
        else if (state == 2)
        {
            UiManager.Instance.ShowDialog(DialogType.PushDialog, DialogShow.REPLACE_CURRENT, null);
        }
    }

    public static void LocalNotificationToggleOpenPush()
    {
        int state = LocalNotification.GetNotificationState();
        if (state == 0)//不允许则显示弹窗
        {
            UiManager.Instance.ShowDialog(DialogType.PushContinueDialog, DialogShow.REPLACE_CURRENT, null);
        }
        else if (state == 1)//允许但不推送
        {
        }
        else if (state == 2)//未询问弹窗
        {
            BetaLog.Log.Info("申请原生端权限>>>>");
            LocalNotification.RequestPushAuthentication();
        }
    }
    public static void RemovePush()
    {
        LocalNotification.RemovePushAuthentication();
    }
}
