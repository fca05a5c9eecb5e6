/*
 * A prompt whose continue button logs a line and then requests push notification permission
 * through LocalNotification.
 */
using UnityEngine;
using UnityEngine.UI;

public class NotificationDialog : MonoBehaviour {

    public void OnDisableSureClick() {
    }

    public void OnContinueClick() {
        BetaLog.Log.Info("continue原生通知申请权限");
        LocalNotification.RequestPushAuthentication();
    }
}
