/// <summary>
/// Two download modes: Default at zero and Download at one.
/// </summary>
public enum eDownloadType
{
	Default,
	Download
}
