// Stands in for the Google Mobile Ads SDK: a full-screen ad shown once.
using System;

namespace GoogleMobileAds.Api
{
    public class InterstitialAd
    {
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<EventArgs> OnAdClosed;
#pragma warning disable CS0067 // raised by the SDK in cases this stand-in does not play
        public event EventHandler<EventArgs> OnAdLeavingApplication;
#pragma warning restore CS0067

        private readonly string unitId;
        private bool loaded;

        public InterstitialAd(string unitId)
        {
            this.unitId = unitId;
        }

        /// <summary>
        /// A non-empty unit id loads; an empty one raises OnAdFailedToLoad.
        /// </summary>
        public void LoadAd(AdRequest request)
        {
            if (string.IsNullOrEmpty(unitId))
            {
                loaded = false;
                if (OnAdFailedToLoad != null)
                    OnAdFailedToLoad(this, new AdFailedToLoadEventArgs { Message = "No ad unit id" });
                return;
            }
            loaded = true;
        }

        public bool IsLoaded()
        {
            return loaded;
        }

        /// <summary>
        /// A loaded ad is watched to its end and closed; it is no longer loaded afterwards.
        /// </summary>
        public void Show()
        {
            if (!IsLoaded())
                return;
            loaded = false;
            UnityEngine.Debug.Log("Ad: interstitial shown (" + unitId + ")");
            if (OnAdClosed != null)
                OnAdClosed(this, EventArgs.Empty);
        }

        public void Destroy()
        {
            loaded = false;
        }
    }
}
