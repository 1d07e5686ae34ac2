using GoogleMobileAds.Api;

namespace GoogleMobileAds.Common
{
    /// <summary>
    /// IGoogleMobileAdsInterstitialClient provides common interstitial related utility methods.
    /// These methods are implemented by the platform specific GoogleMobileAdsClient.
    /// </summary>
    interface IGoogleMobileAdsInterstitialClient
    {
        void CreateInterstitialAd(string adUnitId);

        void LoadAd(AdRequest request);

        /// <summary>
        /// Lets callers check readiness before ShowInterstitial; the ad unit id is set only at
        /// creation.
        /// </summary>
        bool IsLoaded();

        void ShowInterstitial();

        void DestroyInterstitial();
    }
}
