/// <summary>
/// Ways a local push is registered, between None 0 and Max 4.
/// </summary>
public enum eLocalPushRegisterType
{
	None,
	IntervalTime,
	SpecificTime,
	Event_MaxCredit,
	Max
}
