namespace GoogleMobileAds.Api {
    /// <summary>
    /// Enum containing the AdFormats supported by this SDK.
    /// </summary>
    public enum NativeAdType {
        /// <summary>
        /// CustomTemplate is the only value, so it is also the default.
        /// </summary>
        CustomTemplate
    }
}
