/*
 * Places hints over board tiles: one hint of each kind per tile, made from the templates and
 * updated when shown again.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.Board.IslandTiles;
using Assets.UI.Hints;
using UnityEngine;

namespace Assets.UI
{
    public class InformationUI : MonoBehaviour {
        public RuinsInformation RuinsTemplate;
        public CampInformation CampTemplate;
        public FloodWarning FloodWarningTemplate;

        /// <summary>
        /// Every hint made so far, of all kinds; Place searches it by type and tile, so each tile
        /// holds at most one hint of each type.
        /// </summary>
        readonly List<InfoIcon> hints = new List<InfoIcon>();

        public void ShowRuinsInfo(BoardTile tile, Sprite sprite, string text) {
            Place(RuinsTemplate, tile, sprite, text);
        }

        public void ShowCampInfo(BoardTile tile, string text) {
            Place(CampTemplate, tile, null, text);
        }

        public void ShowFloodWarning(BoardTile tile) {
            Place(FloodWarningTemplate, tile, null, null);
        }

        /// <summary>
        /// Finds the tile's hint of type T or makes one from the template, parenting it under this
        /// object with its local layout kept, then updates it.
        /// </summary>
        void Place<T>(T template, BoardTile tile, Sprite sprite, string text) where T : InfoIcon, ITileHint {
            T hint = hints.OfType<T>().FirstOrDefault(h => h.Tile == tile);
            if(hint == null) {
                hint = Instantiate(template);
                hint.Tile = tile;
                hint.transform.SetParent(transform, false);
                hints.Add(hint);
            }
            // A null sprite or text leaves the current one, which on a new hint is the template's.
            if(sprite != null)
                hint.Image.sprite = sprite;
            if(text != null)
                hint.Text.text = text;
        }
    }
}
