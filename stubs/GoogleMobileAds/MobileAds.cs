// Stands in for the Google Mobile Ads SDK: the SDK's start-up call.
using System;

namespace GoogleMobileAds.Api
{
    public static class MobileAds
    {
        public static void Initialize(string appId)
        {
        }
    }
}
