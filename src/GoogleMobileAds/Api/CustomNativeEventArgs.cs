/*
 * Event data carrying a CustomNativeTemplateAd through its settable nativeAd property.
 */
namespace GoogleMobileAds.Api
{
	public class CustomNativeEventArgs : System.EventArgs
	{
		public CustomNativeTemplateAd nativeAd { get; set; }
	}
}
