/*
 * Kinds of board action; None is returned when no prioritised action applies.
 */
namespace Assets.Board
{
	public enum ActionType
	{
		None = 0,
		Move,
		RaiseTile,
		Loot,
		Special
	}
}
