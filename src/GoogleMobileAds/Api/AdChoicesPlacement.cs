namespace GoogleMobileAds.Api {
    /// <summary>
    /// Identifies the desired position for the AdChoices overlay.
    /// </summary>
    public enum AdChoicesPlacement {
        /// <summary>
        /// TopRightCorner is 0, so it is the default placement.
        /// </summary>
        TopRightCorner,
        TopLeftCorner,
        BottomRightCorner,
        BottomLeftCorner
    }
}
