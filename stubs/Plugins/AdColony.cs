// Stand-in for the AdColony ads SDK: a plain ad network with no ads behind it. Configure completes, a requested
// interstitial arrives and a shown one opens, grants its reward and closes, each on a following frame.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace AdColony
{
    public class AppOptions
    {
    }

    public class AdOptions
    {
        public bool ShowPrePopup;
        public bool ShowPostPopup;
    }

    public class Zone
    {
        public string Identifier;
        /// <summary>
        /// Every zone is rewarded in this stub, with the fixed reward name and amount below,
        /// whereas the real SDK takes a zone's reward settings from the ad server.
        /// </summary>
        public bool IsRewarded = true;
        public string RewardName = "reward";
        public int RewardAmount = 1;
    }

    public class InterstitialAd
    {
        public string ZoneId;
        public bool Expired;
    }

    public static class Ads
    {
        static readonly Dictionary<string, Zone> zones = new Dictionary<string, Zone>();

        public static event Action<List<Zone>> OnConfigurationCompleted;
        public static event Action<InterstitialAd> OnRequestInterstitial;
        public static event Action OnRequestInterstitialFailed;
        public static event Action<string> OnRequestInterstitialFailedWithZone;
        public static event Action<InterstitialAd> OnOpened;
        public static event Action<InterstitialAd> OnClosed;
        public static event Action<InterstitialAd> OnExpiring;
        public static event Action<string, bool, string, int> OnRewardGranted;

        public static void Configure(string appId, AppOptions appOptions, params string[] zoneIds)
        {
            Debug.Log("AdColony configure " + appId);
            zones.Clear();
            foreach (string id in zoneIds) zones[id] = new Zone { Identifier = id };
            Engine.Post(() => { if (OnConfigurationCompleted != null) OnConfigurationCompleted(new List<Zone>(zones.Values)); });
        }

        /// <summary>
        /// The adOptions argument is ignored here, so no pre or post popup appears around the ad as
        /// it can with the real SDK.
        /// </summary>
        public static void RequestInterstitialAd(string zoneId, AdOptions adOptions)
        {
            Engine.Post(() =>
            {
                if (zones.ContainsKey(zoneId))
                {
                    if (OnRequestInterstitial != null) OnRequestInterstitial(new InterstitialAd { ZoneId = zoneId });
                }
                else
                {
                    if (OnRequestInterstitialFailed != null) OnRequestInterstitialFailed();
                    if (OnRequestInterstitialFailedWithZone != null) OnRequestInterstitialFailedWithZone(zoneId);
                }
            });
        }

        public static void ShowAd(InterstitialAd ad)
        {
            if (ad == null || ad.Expired) return;
            Engine.Post(() =>
            {
                if (OnOpened != null) OnOpened(ad);
                Zone zone;
                if (zones.TryGetValue(ad.ZoneId, out zone) && zone.IsRewarded && OnRewardGranted != null)
                    OnRewardGranted(zone.Identifier, true, zone.RewardName, zone.RewardAmount);
                ad.Expired = true;
                if (OnClosed != null) OnClosed(ad);
            });
        }
    }
}
