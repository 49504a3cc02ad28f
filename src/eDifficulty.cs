/// <summary>
/// Difficulty levels with None at zero, then BASIC 1 through EXTRA 4.
/// </summary>
public enum eDifficulty
{
	None,
	BASIC,
	PRO,
	LEGEND,
	EXTRA
}
