using GoogleMobileAds.Api;
using System;

namespace GoogleMobileAds.Common {
    /// <summary>
    /// Defines client interface for loading ads.
    /// </summary>
    /// <remarks>
    /// This interface is platform agnostic. iOS and Android will implement their own clients and
    /// conform to this interface.
    /// </remarks>
    internal interface IAdLoaderClient {
        /// <summary>
        /// Called when an ad fails to load.
        /// </summary>
        event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        /// <summary>
        /// Called when a native custom template ad is loaded.
        /// </summary>
        event EventHandler<CustomNativeEventArgs> OnCustomNativeTemplateAdLoaded;

        /// <summary>
        /// Loads an ad.
        /// </summary>
        void LoadAd(AdRequest request);
    }
}
