using telvania;

/// <summary>
/// Static accessors only; abstract so that MELRATRA can carry them under its own name.
/// </summary>
public abstract class SGT
{
    /// <summary>
    /// Each accessor reads the singleton's Instance on every call; nothing is cached here, so the
    /// result follows whatever MonoSingleton currently holds.
    /// </summary>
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

/// <summary>
/// The same accessor as SGT under its other name: MELRATRA.Table is SGT.Table.
/// </summary>
public abstract class MELRATRA : SGT
{
}
