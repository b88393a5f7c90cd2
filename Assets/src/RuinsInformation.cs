/*
 * Hint icon for ruins, shown until they are looted, placed 0.4 units along z from the tile's
 * position.
 */
using Assets.Board.IslandTiles;
using Assets.UI.Hints;
using Assets.UI.Inventory;
using UnityEngine;

public class RuinsInformation : InfoIcon,ITileHint {

    protected override Vector3 Position => Tile.gameObject.transform.position + new Vector3(0, 0, 0.4f);

    protected override bool IsRelevant => Tile.Item != ItemType.Looted;

    public BoardTile Tile { get; set; }
}
