namespace GoogleMobileAds.Api {
    public interface IInAppPurchaseResult {
        /// <summary>
        /// Gets the product id associated with this in-app purchase.
        /// </summary>
        string ProductId { get; }

        /// <summary>
        /// Finishes this consumable in-app purchase so that it can be repurchased.
        /// </summary>
        void FinishPurchase();
    }
}
