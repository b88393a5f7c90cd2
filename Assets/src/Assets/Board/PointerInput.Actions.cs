using System.Linq;
using Assets.Board.IslandTiles;

namespace Assets.Board
{
	public partial class PointerInput
	{
		/// <summary>
		/// the first action of priority that the tile allows
		/// </summary>
		ActionType GetDefaultAction(BoardTile tile, ActionType[] actions)
		{
			foreach(ActionType action in priority)
				if(actions.Contains(action))
					return action;
			return ActionType.None;
		}
	}
}
