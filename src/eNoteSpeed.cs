/// <summary>
/// Note speed settings X1 to X4 valued 1 to 4, with Max 5.
/// </summary>
public enum eNoteSpeed
{
	X1 = 1,
	X2,
	X3,
	X4,
	Max
}
