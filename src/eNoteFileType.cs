/// <summary>
/// Note file formats: midi at zero and xml at one.
/// </summary>
public enum eNoteFileType
{
	midi,
	xml
}
