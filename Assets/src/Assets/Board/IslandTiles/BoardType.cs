/*
 * Kinds of board tile, numbered 0 to 7 in declaration order.
 */
namespace Assets.Board.IslandTiles
{
	public enum BoardType
	{
		Forest,
		Cave,
		Desert,
		Green,
		Lake,
		Mountains,
		Ruins,
		Camp
	}
}
