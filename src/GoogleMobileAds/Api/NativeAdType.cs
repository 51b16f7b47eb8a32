namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Describes the types of native ads.
    /// </summary>
    public enum NativeAdType
    {
        /// <summary>
        /// The only member, so it is also the default value.
        /// </summary>
        CustomTemplate
    }
}
