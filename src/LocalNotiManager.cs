/*
 * The game's local reminder: when the app goes to the background and the player has notifications
 * on (settings switch, PlayerData.NotificationIsOn), a reminder to come back and play is scheduled
 * for a day later (its time is kept for the console); when the app comes back to the foreground
 * the reminder is cancelled.
 */
using System;
using UnityEngine;

public class LocalNotiManager : MonoBehaviour
{
    private const int ReminderId = 1;
    private const string ReminderTitle = "Your puzzle is waiting";
    private const string ReminderMessage = "Come back and solve the next level!";

    private void OnApplicationPause(bool pause)
    {
        if (pause)
        {
            if (AppFacade.Instance.GetDataManager().PlayerData.NotificationIsOn)
            {
                LocalNotification.SendNotification(ReminderId, TimeSpan.FromDays(1), 0, ReminderTitle, ReminderMessage);
                AppFacade.Instance.GetDataManager().ProcessData.NotifiTimes = DateTime.Now.AddDays(1).ToString();
            }
        }
        else
        {
            LocalNotification.CancelNotificationById(ReminderId);
        }
    }
}
