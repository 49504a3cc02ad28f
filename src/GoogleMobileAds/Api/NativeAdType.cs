namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Native ad type.
    /// </summary>
    public enum NativeAdType
    {
        /// <summary>
        /// Native ad with custom template.
        /// </summary>
        CustomTemplate = 0 // TYPE_CUSTOM_TEMPLATE,
    }
}
