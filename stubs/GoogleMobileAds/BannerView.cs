// Stands in for the Google Mobile Ads SDK: a banner kept on screen once loaded.
using System;

namespace GoogleMobileAds.Api
{
    public class BannerView
    {
        private readonly string unitId;
        private readonly AdSize size;
        private readonly AdPosition position;

        public BannerView(string unitId, AdSize size, AdPosition position)
        {
            this.unitId = unitId;
            this.size = size;
            this.position = position;
        }

        /// <summary>
        /// A non-empty unit id loads and shows the banner; an empty one shows nothing.
        /// </summary>
        public void LoadAd(AdRequest request)
        {
            if (string.IsNullOrEmpty(unitId))
                return;
            UnityEngine.Debug.Log("Ad: banner shown (" + unitId + ", " + size + ", " + position + ")");
        }
    }
}
