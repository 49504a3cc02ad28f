/// <summary>
/// Music cache scopes: All, Album, Music, AlbumInfo and MusicInfo, valued zero to four.
/// </summary>
public enum eMusicCacheType
{
	All,
	Album,
	Music,
	AlbumInfo,
	MusicInfo
}
