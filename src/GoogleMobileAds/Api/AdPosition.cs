namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Where on the screen to place an ad.
    /// </summary>
    public enum AdPosition
    {
        /// <summary>
        /// Only two placements exist; CreateBannerView takes one of them.
        /// </summary>
        Top,
        Bottom
    }
}
