// Stands in for the AdColony SDK: configuration, interstitial requests and showing them.
using System;
using System.Collections.Generic;

namespace AdColony
{
    public static class Ads
    {
        public static event Action<List<Zone>> OnConfigurationCompleted;
        public static event Action<InterstitialAd> OnRequestInterstitial;
        public static event Action<string> OnRequestInterstitialFailedWithZone;
        public static event Action<InterstitialAd> OnOpened;
        public static event Action<InterstitialAd> OnClosed;
#pragma warning disable CS0067 // raised by the SDK in cases this stand-in does not play
        public static event Action<InterstitialAd> OnExpiring;
#pragma warning restore CS0067

        /// <summary>
        /// Completes at once with a zone for each non-empty zone id.
        /// </summary>
        public static void Configure(string appId, AppOptions appOptions, params string[] zoneIds)
        {
            List<Zone> zones = new List<Zone>();
            foreach (string zoneId in zoneIds)
            {
                if (!string.IsNullOrEmpty(zoneId))
                    zones.Add(new Zone(zoneId));
            }
            OnConfigurationCompleted?.Invoke(zones);
        }

        /// <summary>
        /// A non-empty zone id gets an ad; an empty one fails.
        /// </summary>
        public static void RequestInterstitialAd(string zoneId, AdOptions adOptions)
        {
            if (string.IsNullOrEmpty(zoneId))
                OnRequestInterstitialFailedWithZone?.Invoke(zoneId);
            else
                OnRequestInterstitial?.Invoke(new InterstitialAd(zoneId));
        }

        /// <summary>
        /// Plays the ad to its end: opened, then closed. An ad plays once.
        /// </summary>
        public static void ShowAd(InterstitialAd ad)
        {
            if (ad == null || ad.Shown)
                return;
            ad.Shown = true;
            UnityEngine.Debug.Log("Ad: AdColony video shown (" + ad.ZoneId + ")");
            OnOpened?.Invoke(ad);
            OnClosed?.Invoke(ad);
        }
    }

    public class InterstitialAd
    {
        public string ZoneId { get; private set; }

        internal bool Shown;

        public InterstitialAd(string zoneId)
        {
            ZoneId = zoneId;
        }
    }

    public class Zone
    {
        public string Identifier { get; private set; }

        public Zone(string identifier)
        {
            Identifier = identifier;
        }
    }

    public class AppOptions
    {
    }

    public class AdOptions
    {
    }
}
