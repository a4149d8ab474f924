// Stands in for the OneSignal push SDK: a generated subscription user id; init and notifications are only logged.
using System;
using System.Collections.Generic;

public class OSNotificationOpenedResult
{
}

public class OSSubscriptionState
{
    public string userId;
}

public class OSPermissionSubscriptionState
{
    public OSSubscriptionState subscriptionStatus;
}

public class OneSignal
{
    public enum OSInFocusDisplayOption { Notification }
    public static OSInFocusDisplayOption inFocusDisplayType;

    static readonly string userId = Guid.NewGuid().ToString();

    public class UnityBuilder
    {
        public UnityBuilder HandleNotificationOpened(Action<OSNotificationOpenedResult> handler) { return this; }
        public void EndInit() { UnityEngine.Engine.Log("[onesignal] init, user id " + userId); }
    }

    public static UnityBuilder StartInit(string appId) { return new UnityBuilder(); }

    public static OSPermissionSubscriptionState GetPermissionSubscriptionState()
    {
        return new OSPermissionSubscriptionState { subscriptionStatus = new OSSubscriptionState { userId = userId } };
    }

    public static void PostNotification(Dictionary<string, object> notification, Action<Dictionary<string, object>> onSuccess, Action<Dictionary<string, object>> onFailure)
    {
        UnityEngine.Engine.Log("[onesignal] post " + RestSharp.SimpleJson.SerializeObject(notification));
        UnityEngine.Engine.Post(() => onSuccess(new Dictionary<string, object> { { "id", Guid.NewGuid().ToString() } }));
    }
}
