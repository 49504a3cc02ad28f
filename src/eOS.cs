/// <summary>
/// Operating systems, with real values between None 0 and Max 4.
/// </summary>
public enum eOS
{
	None,
	Android,
	iOS,
	PC,
	Max
}
