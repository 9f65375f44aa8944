// Stands in for the Google Mobile Ads SDK: the one rewarded video object and its reward.
using System;

namespace GoogleMobileAds.Api
{
    public class Reward : EventArgs
    {
        public string Type { get; set; }
        public double Amount { get; set; }
    }

    public class RewardBasedVideoAd
    {
        private static readonly RewardBasedVideoAd instance = new RewardBasedVideoAd();
        public static RewardBasedVideoAd Instance { get { return instance; } }

        /// <summary>
        /// A viewer who closes the video before its end: Show then raises only OnAdClosed.
        /// </summary>
        public static bool ClosedBeforeEnd = false;

        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<Reward> OnAdRewarded;
        public event EventHandler<EventArgs> OnAdClosed;
#pragma warning disable CS0067 // raised by the SDK in cases this stand-in does not play
        public event EventHandler<EventArgs> OnAdLeavingApplication;
#pragma warning restore CS0067

        private string loadedUnitId;

        private RewardBasedVideoAd()
        {
        }

        /// <summary>
        /// A non-empty unit id loads; an empty one raises OnAdFailedToLoad.
        /// </summary>
        public void LoadAd(AdRequest request, string unitId)
        {
            if (string.IsNullOrEmpty(unitId))
            {
                loadedUnitId = null;
                if (OnAdFailedToLoad != null)
                    OnAdFailedToLoad(this, new AdFailedToLoadEventArgs { Message = "No ad unit id" });
                return;
            }
            loadedUnitId = unitId;
        }

        public bool IsLoaded()
        {
            return loadedUnitId != null;
        }

        /// <summary>
        /// Plays the loaded video: watched to its end it raises OnAdRewarded, then OnAdClosed. The
        /// video is no longer loaded afterwards.
        /// </summary>
        public void Show()
        {
            if (!IsLoaded())
                return;
            string unitId = loadedUnitId;
            loadedUnitId = null;
            UnityEngine.Debug.Log("Ad: rewarded video shown (" + unitId + ")");
            if (!ClosedBeforeEnd && OnAdRewarded != null)
                OnAdRewarded(this, new Reward { Type = "reward", Amount = 1 });
            if (OnAdClosed != null)
                OnAdClosed(this, EventArgs.Empty);
        }
    }
}
