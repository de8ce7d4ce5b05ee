namespace GoogleMobileAds.Api {
    /// <summary>
    /// The outcome is reported with one of the PurchaseResolutionType values.
    /// </summary>
    public interface ICustomInAppPurchase {
        /// <summary>
        /// Gets the product id associated with this in-app purchase.
        /// </summary>
        string ProductId { get; }

        /// <summary>
        /// Records the result of the purchase attempt.
        /// </summary>
        void RecordResolution(PurchaseResolutionType resolution);
    }
}
