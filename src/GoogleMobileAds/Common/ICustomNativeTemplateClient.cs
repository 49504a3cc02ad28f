using System.Collections.Generic;

namespace GoogleMobileAds.Common
{
    // Interface for the client used by Unity to talk to the native layer. Similar
    // methods are available from the CustomNativeTemplateAd / NPCustomNativeTemplateAd.
    // This interface is implemented if Unity is running on Android and the plugin
    // proper is created.
    public interface ICustomNativeTemplateClient
    {
        /// <summary>
        /// Each member calls into the native layer and hands its result back as a return value.
        /// </summary>
        string GetTemplateId();
        byte[] GetImageByteArray(string key);
        List<string> GetAvailableAssetNames();
        string GetText(string key);
        /// <summary>
        /// PerformClick and RecordImpression return nothing, so they give no sign of whether the
        /// native call worked.
        /// </summary>
        void PerformClick(string assetName);
        void RecordImpression();
    }
}
