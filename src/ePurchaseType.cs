/// <summary>
/// Purchase states valued None -1, Limit 0, Infinite 1, Purchased 2.
/// </summary>
public enum ePurchaseType
{
	None = -1,
	Limit,
	Infinite,
	Purchased
}
