/// <summary>
/// Game scenes from None 0 through BattleResult 13, with Max 14 last.
/// </summary>
public enum eScene
{
	None,
	Main,
	Splash,
	SelectMode,
	SelectAccount,
	Title,
	SelectCountry,
	Patch,
	OutGame,
	Tour,
	InGame,
	Result,
	MultiPlay,
	BattleResult,
	Max
}
