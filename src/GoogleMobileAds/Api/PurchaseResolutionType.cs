namespace GoogleMobileAds.Api {
    /// <summary>
    /// Specifies how an in-app purchase was resolved by the Mobile Ads SDK.
    /// </summary>
    public enum PurchaseResolutionType {
        /// <summary>
        /// Failure is 0, so an unset field reads as a failure.
        /// </summary>
        Failure,
        Success,
        Cancelled,
        InvalidProduct
    }
}
