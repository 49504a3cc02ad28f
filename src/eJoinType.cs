/// <summary>
/// Account join methods valued zero to three, with Guest at zero.
/// </summary>
public enum eJoinType
{
	Guest,
	BBM,
	Facebook,
	PmangPlus
}
