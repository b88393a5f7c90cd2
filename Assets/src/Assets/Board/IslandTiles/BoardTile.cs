/*
 * Holds a board tile's grid position, type, item state and flood level. Setting FloodLevel
 * computes a target height and starts at most one coroutine that moves the tile toward it. Setting
 * Item to Looted reveals ExploredImage.
 */
using System;
using System.Collections;
using Assets.UI.Inventory;
using UnityEngine;

namespace Assets.Board.IslandTiles
{
	public class BoardTile : MonoBehaviour
	{
		int floodLevel;
		float targetheight;
		bool isanimating;

		public int X { get; set; }
		public int Y { get; set; }

		public BoardType Type;

		public int MinimumOccurence = 1;
		public int MaximumOccurence = 1;
		public float FloodChance = 1f;

		public float Rate = 1f;

		public SpriteRenderer ExploredImage;
		ItemType item;

		public BoardTile()
		{
			Item = ItemType.None;
		}

		public int FloodLevel
		{
			get { return floodLevel; }
			set
			{
				// Levels are capped at 3. Negative levels pass through, but GetFloodHeight treats
				// them as 0.
				value = Math.Min(value, 3);
				if (floodLevel == value)
					return;

				floodLevel = value;
				targetheight = GetFloodHeight();
				// Only one animation runs at a time. A new target set while it runs is still
				// reached, because the loop rereads targetheight every frame.
				if (!isanimating)
				{
					isanimating = true;
					StartCoroutine(AnimateHeight());
				}
			}
		}

		public ItemType Item
		{
			get { return item; }
			set
			{
				if (item == value)
					return;

				item = value;
				if (item == ItemType.Looted && ExploredImage != null)
					ExploredImage.gameObject.SetActive(true);
			}
		}

		float GetFloodHeight()
		{
			// Each level lowers the tile by 0.06; for example, level 2 gives a height of -0.12.
			return -Math.Max(FloodLevel, 0) * 0.06f;
		}

		IEnumerator AnimateHeight()
		{
			while (!Mathf.Approximately(transform.position.y, targetheight))
			{
				// The tile moves at 0.15 units per second, so one flood level (0.06) takes 0.4 s.
				transform.position = Vector3.MoveTowards(transform.position, new Vector3(transform.position.x, targetheight, transform.position.z), Time.deltaTime * 0.15f);
				yield return new WaitForEndOfFrame();
			}
			isanimating = false;
		}
	}
}
