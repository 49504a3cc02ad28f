/*
 * Store sections; None is -1, so the default zero is RecentReleases, not None.
 */
namespace UIView
{
    public enum eStoreType
    {
        None = -1,
        RecentReleases = 0,
        NewMusic = 1,
        TopCharts = 2,
        Genre = 99,
        Package = 100
    }
}
