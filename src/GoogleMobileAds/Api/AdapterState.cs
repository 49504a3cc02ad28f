/*
 * Two-state readiness flag for an adapter; NotReady is the default zero.
 */
namespace GoogleMobileAds.Api
{
    public enum AdapterState
    {
        NotReady = 0,
        Ready = 1
    }
}
