/*
 * Keeps clickable hex markers over island tiles. Select places a marker at a tile, either reusing
 * an inactive one from deadpool or building a new GameObject. A new marker uses the shared hex
 * mesh both for rendering and for its collider, so raycasts can hit it. Clear deactivates every
 * active marker and parks it in deadpool. Each marker carries its tile coordinates and allowed
 * actions for the input code to read back.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Assets.Board
{
	[RequireComponent(typeof(Island))]
	public class IslandSelector : MonoBehaviour
	{
		/// <summary>
		/// Markers stay in this list when they are reused; reuse finds them by their inactive
		/// state, not by removing them.
		/// </summary>
		readonly List<SelectionObject> deadpool = new List<SelectionObject>();

		Island island;

		readonly List<SelectionObject> selectors = new List<SelectionObject>();
		Mesh mesh;

		public Material[] SelectionColors;

		void Awake()
		{
			island = GetComponent<Island>();
			mesh = HexLogic.CreateMesh(1f, 0.86f);
		}

		public bool IsSelected(int x, int y)
		{
			return selectors.Any(s => s.X == x && s.Y == y);
		}

		public void Clear()
		{
			foreach (SelectionObject selector in selectors)
			{
				deadpool.Add(selector);
				selector.gameObject.SetActive(false);
			}
			selectors.Clear();
		}

		public void Select(int x, int y, int type, ActionType[] availableactions)
		{
			SelectionObject selector = deadpool.FirstOrDefault(s => !s.gameObject.activeSelf);
			if (selector == null)
				selector = CreateSelectionObject();
			else
				selector.gameObject.SetActive(true);

			selector.X = x;
			selector.Y = y;
			selector.AvailableActions = availableactions;
			// type indexes SelectionColors directly, so it must be below that array's length.
			selector.GetComponent<MeshRenderer>().material = SelectionColors[type];

			var tile = island.GetTile(x, y);
			// The marker takes the tile's x and z but a fixed y, whatever height the tile itself
			// is at.
			selector.transform.position = new Vector3(tile.transform.position.x, 0.201f, tile.transform.position.z);

			selectors.Add(selector);
		}

		SelectionObject CreateSelectionObject()
		{
			var o = new GameObject("selector");
			var meshfilter = o.AddComponent<MeshFilter>();
			meshfilter.mesh = mesh;
			o.AddComponent<MeshRenderer>();
			var collider = o.AddComponent<MeshCollider>();
			collider.sharedMesh = mesh;
			o.transform.SetParent(transform, false);
			return o.AddComponent<SelectionObject>();
		}
	}
}
