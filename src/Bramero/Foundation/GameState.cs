/*
 * Declares an empty GameState class and an empty PersistentState class that derives from it.
 */
namespace Bramero.Foundation
{
	public class GameState
	{

	}

	public class PersistentState : GameState
	{

	}
}
