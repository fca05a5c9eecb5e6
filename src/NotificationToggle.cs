/*
 * Keeps a UI toggle in line with the notification setting. The toggle shows on only when the OS
 * state reports 1 and the player has not switched notifications off. Changes the user makes are
 * saved to player data and passed to PushLogic to request or remove permission.
 */
using System.Collections;
using System.Collections.Generic;
using System.Timers;
using UnityEngine;
using UnityEngine.UI;

public class NotificationToggle : MonoBehaviour
{
    bool userClicked;
    bool userDisable;
    public Toggle toggle;

    void Start()
    {
        userDisable = !AppFacade.Instance.GetDataManager().PlayerData.NotificationIsOn;
        CheckToggleIsOn();
    }

    void OnDestroy()
    {
    }

    public void OnToggleNotification(bool onParam)
    {

        Sound.instance.PlayButton(Sound.Button.Default);
        BetaLog.Log.Info("noti toggle on "+onParam);
        AppFacade.Instance.GetDataManager().PlayerData.NotificationIsOn = onParam;
        userClicked = true;
        // Updated here as well, so CheckToggleIsOn reflects this choice without reading player
        // data again.
        userDisable = !onParam;
        if (onParam)
        {
            PushLogic.LocalNotificationToggleOpenPush();
        }
        else
        {
            PushLogic.RemovePush();
        }
    }

    void OnApplicationFocus(bool focus)
    {
    }

    IEnumerator CheckToggleStateWhenActive()
    {
        yield return new WaitForSeconds(0.1f);
        CheckToggleIsOn();
    }

    void CheckToggleIsOn()
    {
        toggle.isOn = LocalNotification.GetNotificationState() == 1 && !userDisable;
    }
}
