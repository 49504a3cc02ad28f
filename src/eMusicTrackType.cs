/// <summary>
/// Track types valued to match their names: one_track 1, two_track 2.
/// </summary>
public enum eMusicTrackType
{
	one_track = 1,
	two_track
}
