namespace GoogleMobileAds.Api {
    /// <summary>
    /// Defines custom in-app purchase processing options.
    /// </summary>
    public interface ICustomInAppPurchaseProcessor {
        /// <summary>
        /// Processes the in-app purchase.
        /// </summary>
        void ProcessInAppPurchase(ICustomInAppPurchase purchase);
    }
}
