/// <summary>
/// Music load modes: Default at zero and Download at one.
/// </summary>
public enum eMusicLoadType
{
	Default,
	Download
}
