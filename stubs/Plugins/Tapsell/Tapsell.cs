// Stands in for the Tapsell ad SDK: an ad is always available and is watched to the end (rewarded, completed).
using System;
using UnityEngine;

namespace TapsellSDK
{
    public class TapsellAd
    {
        public string zoneId;
    }

    public class TapsellError
    {
    }

    public class TapsellAdFinishedResult
    {
        public bool rewarded;
        public bool completed;
    }

    public class TapsellShowOptions
    {
        public const int ROTATION_UNLOCKED = 3;
        public bool backDisabled;
        public bool immersiveMode;
        public int rotationMode;
        public bool showDialog;
    }

    public static class Tapsell
    {
        static Action<TapsellAdFinishedResult> rewardListener;

        public static void initialize(string appKey) { Engine.Log("[tapsell] init"); }
        public static void setMaxAllowedBandwidthUsagePercentage(int percent) { }
        public static void setRewardListener(Action<TapsellAdFinishedResult> listener) { rewardListener = listener; }

        public static void requestAd(string zoneId, bool cached, Action<TapsellAd> onAdAvailable, Action<string> onNoAdAvailable, Action<TapsellError> onError, Action<string> onNoNetwork, Action<TapsellAd> onExpiring)
        {
            Engine.Log("[tapsell] request ad " + zoneId);
            Engine.Post(() => onAdAvailable(new TapsellAd { zoneId = zoneId }));
        }

        public static void showAd(TapsellAd ad, TapsellShowOptions options)
        {
            Engine.Log("[tapsell] ad " + ad.zoneId + " watched to the end");
            Engine.Post(() => rewardListener(new TapsellAdFinishedResult { rewarded = true, completed = true }));
        }
    }
}
