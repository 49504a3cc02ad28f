/// <summary>
/// Combo results for a play: None, AllCombo or AllPerfectPlus.
/// </summary>
public enum eComboGrade
{
	None,
	AllCombo,
	AllPerfectPlus
}
