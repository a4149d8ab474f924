// Stands in for the Unity local (device) notification plugin: notifications are only logged.
using UnityEngine;

public static class LocalNotification
{
    public static void SendNotification(int id, long delayMs, string title, string message, Color32 bgColor, bool sound = true, bool vibrate = true, bool lights = true, string bigIcon = "", string soundName = null, string channel = "default")
    {
        Engine.Log("[notification] #" + id + " in " + delayMs / 1000 + "s: " + title + " - " + message);
    }

    public static void ClearNotifications()
    {
        Engine.Log("[notification] cleared");
    }
}
