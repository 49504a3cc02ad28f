/*
 * Gender values, with Unknown as 0, the default for unset fields.
 */
namespace GoogleMobileAds.Api
{
    public enum Gender
    {
        Unknown = 0,

        Male = 1,

        Female = 2
    }
}
