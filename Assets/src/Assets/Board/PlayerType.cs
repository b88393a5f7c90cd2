namespace Assets.Board
{
	/// <summary>
	/// kind of adventurer, also the index into Island's PlayerTiles and AvatarSlots
	/// </summary>
	public enum PlayerType
	{
		Engineer,
		Pilot,
		Diver
	}
}
