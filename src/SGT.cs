// MELRATRA is the same accessor as SGT under its other name.
global using MELRATRA = SGT;
using telvania;

public static class SGT
{
    public static GlobalManagerMELRATRA Global
    {
        get
        {
            return MonoSingleton<GlobalManagerMELRATRA>.Instance;
        }
    }

    public static TableManagerMELRATRA Table
    {
        get
        {
            return MonoSingleton<TableManagerMELRATRA>.Instance;
        }
    }

    public static AnalyticsManagerMELRATRA Analytics
    {
        get
        {
            return MonoSingleton<AnalyticsManagerMELRATRA>.Instance;
        }
    }

    public static GoogleMobileAdsManagerMELRATRA Ads
    {
        get
        {
            return MonoSingleton<GoogleMobileAdsManagerMELRATRA>.Instance;
        }
    }
}
