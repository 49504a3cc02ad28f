/// <summary>
/// Hit decisions valued Miss -1, Good 0, Perfect 1, PerfectPlus 2.
/// </summary>
public enum eDecision
{
	Miss = -1,
	Good,
	Perfect,
	PerfectPlus
}
