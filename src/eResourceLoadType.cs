/// <summary>
/// Resource sources: local resources, local asset bundles or server asset bundles, valued zero to
/// two.
/// </summary>
public enum eResourceLoadType
{
	Local_Resource,
	Local_AssetBundle,
	Server_AssetBundle
}
