/*
 * Item kinds; values from 0 index Island.KeySprites when PlayerAvatar draws inventories.
 */
namespace Assets.UI.Inventory
{
	public enum ItemType
	{
		Looted = -2,
		None = -1,
		Crystal1 = 0,
		Crystal2 = 1,
		Crystal3 = 2,
		Crystal4 = 3,
		FloodTrap = 4,
		Artifact1 = 5,
		Artifact2 = 6,
		Artifact3 = 7,
		Artifact4 = 8
	}
}
