namespace GoogleMobileAds.Api {
    /// <summary>
    /// Represents the positioning of a banner or native express ad on the screen.
    /// </summary>
    public enum AdPosition {
        /// <summary>
        /// Passed to the platform client through IBannerClient.CreateBannerView.
        /// </summary>
        Top,
        Bottom,
        TopLeft,
        TopRight,
        BottomLeft,
        BottomRight,
        Center
    }
}
