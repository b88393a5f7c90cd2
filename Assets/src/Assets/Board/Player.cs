using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Assets.Board.IslandTiles;
using Assets.UI.Inventory;
using UnityEngine;

namespace Assets.Board
{
	/// <summary>
	/// an adventurer on the board, standing on tile (X,Y) with its items
	/// </summary>
	public class Player : MonoBehaviour
	{
		readonly List<ItemType> inventory = new List<ItemType>();

		public PlayerType Type;
		public int Health = 3;
		public float Speed = 3f;

		public int X { get; set; }
		public int Y { get; set; }
		public int ActionPoints { get; set; }

		public IEnumerable<ItemType> Inventory => inventory;

		/// <summary>
		/// raised when the player stands on the tile of MoveTo
		/// </summary>
		public event Action MoveFinished;

		public int CountItem(ItemType item)
		{
			return inventory.Count(i => i == item);
		}

		public void AddItem(ItemType item)
		{
			inventory.Add(item);
		}

		/// <summary>
		/// removes every item of that type
		/// </summary>
		public void RemoveItem(ItemType item)
		{
			inventory.RemoveAll(i => i == item);
		}

		public void ClearInventory()
		{
			inventory.Clear();
		}

		public void MoveTo(BoardTile tile)
		{
			StartCoroutine(Move(tile));
		}

		IEnumerator Move(BoardTile tile)
		{
			// keeps the offset the player has on its current tile
			Vector3 offset = transform.localPosition;
			transform.SetParent(tile.transform, true);
			while(transform.localPosition != offset)
			{
				transform.localPosition = Vector3.MoveTowards(transform.localPosition, offset, Time.deltaTime * Speed);
				yield return null;
			}
			X = tile.X;
			Y = tile.Y;
			if(MoveFinished != null)
				MoveFinished();
		}

		public void ShowDeadPose()
		{
			transform.localRotation = Quaternion.Euler(90, 0, 90);
		}
	}
}
