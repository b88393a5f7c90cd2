/*
 * Spawns a Loot object at a given position for a found item. It links the loot to the island so
 * the loot can report when its animation ends, and it turns the map camera to look at the loot.
 */
using Assets.Board.Items;
using Assets.UI.Inventory;
using UnityEngine;

namespace Assets.Board
{
	[RequireComponent(typeof(Island))]
	public class ItemFinder : MonoBehaviour
	{
		Island island;

		public MapCamera Camera;
		public Loot[] ItemTemplates;

		void Awake()
		{
			island = GetComponent<Island>();
		}

		public void FindItem(Vector3 position, ItemType item)
		{
			if (item <= ItemType.None)
				return;

			// The ItemType value is used directly as the template index; a null entry means
			// nothing spawns.
			Loot template = ItemTemplates[(int)item];
			if (template == null)
				return;

			Loot loot = Instantiate(template);
			loot.Island = island;
			loot.transform.position = position;

			Camera.IgnoreOffset = true;
			Camera.Focus = loot.transform.position;
		}
	}
}
