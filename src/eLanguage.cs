/// <summary>
/// Languages from KO 0 to DE 10, so Max 11 equals their count.
/// </summary>
public enum eLanguage
{
	None = -1,
	KO,
	EN,
	JA,
	ID,
	ZH_CHS,
	ZH_CHT,
	PT,
	ES,
	AR_XA,
	RU,
	DE,
	Max
}
