/// <summary>
/// Achievement medal levels, with None at zero and GoldSilverBronze before the single medals.
/// </summary>
public enum eAchievement
{
	None,
	GoldSilverBronze,
	Gold,
	Silver,
	Bronze
}
