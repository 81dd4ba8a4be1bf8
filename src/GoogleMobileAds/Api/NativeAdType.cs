namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Represents native ad types.
    /// </summary>
    public enum NativeAdType
    {
        /// <summary>
        /// Represents custom templates.
        /// </summary>
        CustomTemplate = 0,
    }
}
