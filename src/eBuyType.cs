/// <summary>
/// Purchase kinds starting at one: Single 1, Album 2, RegMusic 3.
/// </summary>
public enum eBuyType
{
	Single = 1,
	Album,
	RegMusic
}
