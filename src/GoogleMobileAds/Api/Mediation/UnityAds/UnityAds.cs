/*
 * Static wrapper that gets its Unity Ads client from UnityAdsClientFactory once, when the class
 * initializes, then forwards every GDPR consent call to that client.
 */
using GoogleMobileAds.Mediation;
using GoogleMobileAds.Common.Mediation.UnityAds;

namespace GoogleMobileAds.Api.Mediation.UnityAds
{
	public class UnityAds
	{
		public static readonly IUnityAdsClient client = GetUnityAdsClient();

		private static IUnityAdsClient GetUnityAdsClient() => UnityAdsClientFactory.UnityAdsInstance();

		public static void SetGDPRConsentMetaData(bool consent) => client.SetGDPRConsentMetaData(consent);
	}
}
