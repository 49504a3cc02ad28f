/// <summary>
/// Characters; each Locked_ member is its base plus four, e.g. Eve 1, Locked_Eve 5.
/// </summary>
public enum eCharacter
{
	None,
	Eve,
	Lena,
	BigBang,
	Character_4,
	Locked_Eve,
	Locked_Lena,
	Locked_BigBang,
	Locked_Character_4,
	Max
}
