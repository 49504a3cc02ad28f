/// <summary>
/// Scene types: None 0, then Main, Title, OutGame and InGame, with Max 5 last.
/// </summary>
public enum eSceneType
{
	None,
	Main,
	Title,
	OutGame,
	InGame,
	Max
}
