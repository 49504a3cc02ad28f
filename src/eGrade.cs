/// <summary>
/// Result grades with None at -1, then S 0 down to F 5.
/// </summary>
public enum eGrade
{
	None = -1,
	S,
	A,
	B,
	C,
	D,
	F
}
