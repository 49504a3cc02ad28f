/// <summary>
/// States an API call can be in: None, OnRecv or OnError, valued zero to two.
/// </summary>
public enum eAPIState
{
	None,
	OnRecv,
	OnError
}
