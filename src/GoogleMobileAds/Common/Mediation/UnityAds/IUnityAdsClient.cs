/*
 * Mediation client contract that takes a single GDPR consent flag.
 */
namespace GoogleMobileAds.Common.Mediation.UnityAds {
    public interface IUnityAdsClient 
    {
        void SetGDPRConsentMetaData(bool consent);
    }
}
