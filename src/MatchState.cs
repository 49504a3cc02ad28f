/// <summary>
/// Match flags where HasSymbolAndMatch, 3, equals HasSymbol 1 OR HasMatch 2.
/// </summary>
enum MatchState
{
	HasSymbol = 1,
	HasMatch = 2,
	HasSymbolAndMatch = 3
}
