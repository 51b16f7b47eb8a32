namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Describes a user's gender.
    /// </summary>
    public enum Gender
    {
        /// <summary>
        /// Unknown is 0, so an unset value means gender unspecified.
        /// </summary>
        Unknown,
        Male,
        Female
    }
}
