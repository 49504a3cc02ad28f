/// <summary>
/// Goods purchase kinds; value 2 is skipped, and Default 1000 and NotForSale 9999 stand apart.
/// </summary>
public enum eGoodsBuyType
{
	Free,
	GP,
	CP = 3,
	Package,
	AD_GP,
	AD_CP,
	CP_Package,
	AD_CP_Package,
	Default = 1000,
	NotForSale = 9999
}
