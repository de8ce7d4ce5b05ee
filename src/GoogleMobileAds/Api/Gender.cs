namespace GoogleMobileAds.Api {
    /// <summary>
    /// Gets the user's gender.
    /// </summary>
    public enum Gender
    {
        /// <summary>
        /// Unknown is 0, so it is the default value of a Gender field.
        /// </summary>
        Unknown,
        Male,
        Female
    }
}
