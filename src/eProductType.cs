/// <summary>
/// Product kinds: Single at zero and Package at one.
/// </summary>
public enum eProductType
{
	Single,
	Package
}
