/// <summary>
/// Music sort orders, each field ascending then descending, between None 0 and Max 9.
/// </summary>
public enum eMusicSortType
{
	None,
	Download_AscendingOrder,
	Download_DescendingOrder,
	Title_AscendingOrder,
	Title_DescendingOrder,
	Difficulty_AscendingOrder,
	Difficulty_DescendingOrder,
	Grade_AscendingOrder,
	Grade_DescendingOrder,
	Max
}
