using System.Collections.Generic;

namespace GoogleMobileAds.Common {
    /// <summary>
    /// Internal, so only code in the same assembly can implement or use it.
    /// </summary>
    internal interface ICustomNativeTemplateClient {
        /// <summary>
        /// Gets the native custom ad's template ID.
        /// </summary>
        string GetTemplateId();

        /// <summary>
        /// Gets the image asset as a byte array.
        /// </summary>
        byte[] GetImageByteArray(string key);

        /// <summary>
        /// Gets the available asset names.
        /// </summary>
        List<string> GetAvailableAssetNames();

        /// <summary>
        /// Gets the value of string asset for the specified key.
        /// </summary>
        string GetText(string key);

        /// <summary>
        /// Performs the click action on the given assetName.
        /// </summary>
        void PerformClick(string assetName);

        /// <summary>
        /// Records an impression.
        /// </summary>
        void RecordImpression();
    }
}
