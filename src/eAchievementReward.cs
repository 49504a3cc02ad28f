/// <summary>
/// Achievement reward kinds: None, Music or GP, valued zero to two.
/// </summary>
public enum eAchievementReward
{
	None,
	Music,
	GP
}
