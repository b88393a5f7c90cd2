namespace Assets.Board
{
	/// <summary>
	/// directions to the six neighbours of a hex tile, north being +y (+z in the world)
	/// </summary>
	public enum HexDirection
	{
		North,
		NorthEast,
		SouthEast,
		South,
		SouthWest,
		NorthWest
	}
}
