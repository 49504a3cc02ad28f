using System;

namespace GoogleMobileAds.Common {
    //  This is the interface for the client logic of AdLoader.
    //  This interface is implemented if Unity is running on Android/iOS and the
    //  plugin proper of AdLoader is created.
    //  Otherwise, dummy interface is created instead.
    public interface IAdLoaderClient {
        /// <summary>
        /// Load results arrive only through these events, since LoadAd returns nothing.
        /// </summary>
        event EventHandler<Api.AdFailedToLoadEventArgs> OnAdFailedToLoad;
        event EventHandler<Api.CustomNativeEventArgs> OnCustomNativeTemplateAdLoaded;

        void LoadAd(Api.AdRequest request);
    }
}
