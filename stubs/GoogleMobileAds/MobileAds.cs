// Stands in for the Google Mobile Ads SDK: the SDK's start-up call.
using System;

namespace GoogleMobileAds.Api
{
    public static class MobileAds
    {
        /// <summary>
        /// The app id passed to Initialize, null before it is called.
        /// </summary>
        public static string AppId { get; private set; }

        public static void Initialize(string appId)
        {
            AppId = appId;
        }
    }
}
