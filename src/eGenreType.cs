/// <summary>
/// Genre kinds valued None -1, NativeAD 0, Album 1, Scene 2, Web 3.
/// </summary>
public enum eGenreType
{
	None = -1,
	NativeAD,
	Album,
	Scene,
	Web
}
