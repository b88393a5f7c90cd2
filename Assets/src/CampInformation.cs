/*
 * Hint icon for a camp tile, always shown, placed 0.4 units along z from the tile's position.
 */
using Assets.Board.IslandTiles;
using Assets.UI.Hints;
using UnityEngine;

public class CampInformation : InfoIcon,ITileHint {

    protected override Vector3 Position => Tile.gameObject.transform.position + new Vector3(0, 0, 0.4f);

    protected override bool IsRelevant => true;

    public BoardTile Tile { get; set; }
}
