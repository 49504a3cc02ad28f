/// <summary>
/// iOS 햅틱 타입
/// </summary>
public enum eiOSHapticType
{
    /// <summary>
    /// Later members count up from 0 implicitly, so inserting one shifts every value after it.
    /// </summary>
    None = 0,
    TriggerImpactLight,
    TriggerImpactMedium,
    TriggerImpactHeavy,
    TriggerNotificationSuccess,
    TriggerNotificationWarning,
    TriggerNotificationError,
    TriggerSelectionChange,
    /// <summary>
    /// Max is 8, one past TriggerSelectionChange at 7.
    /// </summary>
    Max
};
