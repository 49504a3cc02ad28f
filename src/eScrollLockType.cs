/// <summary>
/// Scroll lock axes: None, Horizontal and Vertical, valued zero to two.
/// </summary>
public enum eScrollLockType
{
	None,
	Horizontal,
	Vertical
}
