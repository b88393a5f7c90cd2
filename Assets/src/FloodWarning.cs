/*
 * Hint icon for a flooded tile that matters, shown while the tile is flooded and not looted (ruins
 * whose artifact was taken no longer matter), placed 0.4 units against z from the tile's position.
 */
using Assets.Board.IslandTiles;
using Assets.UI.Hints;
using Assets.UI.Inventory;
using UnityEngine;

public class FloodWarning : InfoIcon,ITileHint {

    protected override Vector3 Position => Tile.gameObject.transform.position - new Vector3(0, 0, 0.4f);

    protected override bool IsRelevant => Tile.FloodLevel > 0 && Tile.Item != ItemType.Looted;

    public BoardTile Tile { get; set; }
}
