using GoogleMobileAds.Api;
using System;

namespace GoogleMobileAds.Common {
    /// <summary>
    /// Defines client interface for banner views..
    /// </summary>
    /// <remarks>
    /// This interface is platform agnostic. iOS and Android will implement their own clients and
    /// conform to this interface.
    /// </remarks>
    internal interface IBannerClient {
        /// <summary>
        /// Called when an ad request has successfully loaded.
        /// </summary>
        event EventHandler<EventArgs> OnAdLoaded;

        /// <summary>
        /// Called when an ad request failed to load.
        /// </summary>
        event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        /// <summary>
        /// Called when an ad opens.
        /// </summary>
        event EventHandler<EventArgs> OnAdOpening;

        /// <summary>
        /// Called when an ad closes.
        /// </summary>
        event EventHandler<EventArgs> OnAdClosed;

        /// <summary>
        /// Called when the user will leave the app.
        /// </summary>
        event EventHandler<EventArgs> OnAdLeavingApplication;

        /// <summary>
        /// Creates banner view.
        /// </summary>
        void CreateBannerView(String adUnitId, AdSize adSize, AdPosition position);

        /// <summary>
        /// Loads banner view.
        /// </summary>
        void LoadAd(AdRequest request);

        /// <summary>
        /// Shows banner view if it is hidden.
        /// </summary>
        void ShowBannerView();

        /// <summary>
        /// Hides banner view if it is visible.
        /// </summary>
        void HideBannerView();

        /// <summary>
        /// Destroys banner view.
        /// </summary>
        void DestroyBannerView();
    }
}
