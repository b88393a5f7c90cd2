/*
 * Marker component holding the tile coordinates and allowed actions that are read back after a
 * raycast hit.
 */
using UnityEngine;

namespace Assets.Board
{
	public class SelectionObject : MonoBehaviour
	{
		public int X { get; set; }
		public int Y { get; set; }
		public ActionType[] AvailableActions { get; set; }
	}
}
