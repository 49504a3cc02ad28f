/// <summary>
/// Asset bundle categories, from none at zero to max at eight.
/// </summary>
public enum eAssetBundleType
{
	none,
	music,
	bga,
	avatar,
	notice,
	title,
	featured,
	movie,
	max
}
