// Stands in for the Cafe Bazaar intents component: support mail, developer page and rating request are only logged.
using UnityEngine;

public class CafeIntent : MonoBehaviour
{
    public void SendSupportEmail(string mailId, string subject, string body)
    {
        Engine.Log("[cafebazaar] support mail to " + mailId + ": " + subject + " - " + body);
    }

    public void OpenDeveloperWeb(string developerId)
    {
        Engine.Log("[cafebazaar] developer page " + developerId);
    }

    public void Take_Rate_fromUser()
    {
        Engine.Log("[cafebazaar] rating request");
    }
}
