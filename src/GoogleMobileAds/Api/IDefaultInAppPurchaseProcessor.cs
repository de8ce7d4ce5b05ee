namespace GoogleMobileAds.Api {
    /// <summary>
    /// Defines default in-app purchase processing options.
    /// </summary>
    public interface IDefaultInAppPurchaseProcessor {
        /// <summary>
        /// Gets the Android public key used to verify the source of the in-app purchase.
        /// </summary>
        string AndroidPublicKey { get; }

        /// <summary>
        /// Called when the result of the in-app purchase is available.
        /// </summary>
        void ProcessCompletedInAppPurchase(IInAppPurchaseResult result);

        /// <summary>
        /// Determines if the specified SKU represents a valid consumable in-app purchase product.
        /// </summary>
        bool IsValidPurchase(string sku);
    }
}
