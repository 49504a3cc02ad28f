/// <summary>
/// Key layouts whose values match their names: Key_4 is 4, Key_6 is 6.
/// </summary>
public enum eNoteKey
{
	Key_4 = 4,
	Key_5,
	Key_6
}
