/// <summary>
/// Avatar purchase methods, from Free at zero to MP at six.
/// </summary>
public enum eAvatarPurchaseType
{
	Free,
	GP,
	CP,
	IAP,
	Package,
	NotForSale,
	MP
}
