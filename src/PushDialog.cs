/*
 * Notification permission prompt. Close broadcasts NotiToggleChanged false. Sure requests
 * permission unless the state is 1, in which case it sets NotificationIsOn. The disable path swaps
 * in PushContinueDialog, and Continue always requests permission.
 */
using UnityEngine;
using EventUtil;
using BetaLog;


public class PushDialog : Dialog
{
	public void CloseClick()
	{
		EventDispatcher.TriggerEvent(GlobalEvents.NotiToggleChanged, false);
		CloseDialog();
	}

	public void OnSureClick()
    {
		Log.Info("原生通知申请权限");
		int notificationState = LocalNotification.GetNotificationState();
		if (notificationState != 1)
		{
			LocalNotification.RequestPushAuthentication();
		}
		else
		{
			AppFacade.Instance.GetDataManager().PlayerData.NotificationIsOn = true;
		}
		CloseDialog();

	}

	public void OnDisableSureClick()
	{
		UiManager.Instance.ShowDialog(DialogType.PushContinueDialog, DialogShow.REPLACE_CURRENT);
	}

	public void OnContinueClick()
	{
		Log.Info("continue原生通知申请权限");
		LocalNotification.RequestPushAuthentication();
		CloseDialog();
	}

}
