using Assets.Board.IslandTiles;

namespace Assets.UI.Hints
{
    /// <summary>
    /// a hint that tells about one board tile
    /// </summary>
    public interface ITileHint {
        BoardTile Tile { get; set; }
    }
}
