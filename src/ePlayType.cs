/// <summary>
/// Play outcome kinds: None, TrackPlay, GameOver and GameClear, valued zero to three.
/// </summary>
public enum ePlayType
{
	None,
	TrackPlay,
	GameOver,
	GameClear
}
