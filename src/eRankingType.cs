/// <summary>
/// Ranking kinds: BASIC 1 to LEGEND 3, plus TOTAL 4 after them.
/// </summary>
public enum eRankingType
{
	None,
	BASIC,
	PRO,
	LEGEND,
	TOTAL
}
