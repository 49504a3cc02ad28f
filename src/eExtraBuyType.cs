/// <summary>
/// Extra purchase kinds; values jump from CP 2 to MP 6 and Credit 7.
/// </summary>
public enum eExtraBuyType
{
	None,
	GP,
	CP,
	MP = 6,
	Credit = 7
}
