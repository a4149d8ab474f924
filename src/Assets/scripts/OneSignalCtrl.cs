/*
 * Sets up OneSignal push handling and local reminder notifications, and can push a message to
 * chosen OneSignal players. Awake clears local notifications first. Start then publishes the
 * instance in INS, finishes OneSignal init and schedules three reminders.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;


public class OneSignalCtrl : MonoBehaviour
{

    /// <summary>
    /// Assigned in Start, not Awake, so it is still null for any caller that runs before this
    /// object's Start.
    /// </summary>
    public static OneSignalCtrl INS;
    void Awake()
    {
        LocalNotification.ClearNotifications();
    }

    // Use this for initialization
    void Start()
    {
        INS = this;
        OneSignal.UnityBuilder builder = OneSignal.StartInit("YOUR_ONESIGNAL_APP_ID");
        builder.HandleNotificationOpened(HandleNotificationOpened);

        builder.EndInit();
        OneSignal.inFocusDisplayType = OneSignal.OSInFocusDisplayOption.Notification;    // shows popup even if user is using app

        string title = "والیبال 2018";
        string[] messages = new[] { "تیم آماده بازی کردنه", "یه دست والیبال بزن" };
        // Random.Range with ints excludes the upper bound, so this picks index 0 or 1. The one
        // pick is shared by all three reminders below.
        string message = messages[UnityEngine.Random.Range(0, messages.Length)];
        // Delays are in milliseconds. 1000*60*60*24 = 86,400,000 is one day, the next is two days,
        // and 604,800,000 is seven days, which still fits in an int.
        LocalNotification.SendNotification(1, 1000 * 60 * 60 * 24, title, message, new Color32(0xff, 0x44, 0x44, 255), true);
        LocalNotification.SendNotification(2, 1000 * 60 * 60 * 48, title, message, new Color32(0xff, 0x44, 0x44, 255), true);
        LocalNotification.SendNotification(3, 1000 * 60 * 60 * 24 * 7, title, message, new Color32(0xff, 0x44, 0x44, 255), true);
    }


    public void SendNotificationToUsers(List<string> userIds, string message)
    {
        var notification = new Dictionary<string, object>();
        notification["contents"] = new Dictionary<string, string>(){
    {"en", message},
};
        notification["include_player_ids"] = userIds;
        // Five seconds after the current UTC time, written with the "U" universal full date/time
        // pattern.
        notification["send_after"] = DateTime.Now.ToUniversalTime().AddSeconds(5).ToString("U");

        OneSignal.PostNotification(notification, (responseSuccess) => {
        }, (responseFailure) => {
        });
    }

    // Gets called when the player opens the notification.
    private static void HandleNotificationOpened(OSNotificationOpenedResult result)
    {
    }
}
