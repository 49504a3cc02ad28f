using telvania;

public static class SGT
{
    public static GlobalManagerSGT Global
    {
        get
        {
            return MonoSingleton<GlobalManagerSGT>.Instance;
        }
    }

    public static TableManagerSGT Table
    {
        get
        {
            return MonoSingleton<TableManagerSGT>.Instance;
        }
    }

    public static AnalyticsManagerSGT Analytics
    {
        get
        {
            return MonoSingleton<AnalyticsManagerSGT>.Instance;
        }
    }

    public static GoogleMobileAdsManagerSGT Ads
    {
        get
        {
            return MonoSingleton<GoogleMobileAdsManagerSGT>.Instance;
        }
    }
}
