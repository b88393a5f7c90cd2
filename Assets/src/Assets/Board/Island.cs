/*
 * Runs one island board: it builds a random hex map, places one player per PlayerType and scatters
 * crystals and flood traps, then drives turns. Each action goes through ExecuteAction, which
 * spends action points and moves the player or starts a dig or loot coroutine. Every path ends in
 * OnActionFinished, which applies flood damage, checks the camp win rule and either reselects
 * tiles or passes control to the next player with points left. When no player has points left,
 * Game.StartRound is called. StartRound here floods random tiles, damages players and refills
 * points, so the flood level controls how fast the island sinks.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Assets.Board.IslandTiles;
using Assets.UI;
using Assets.UI.Inventory;
using CaldeLia.Core.Collections;
using CaldeLia.Core.ComponentModel;
using CaldeLia.Core.Logs;
using CaldeLia.Core.Random;
using CaldeLia.Core.Random.RNG;
using CaldeLia.Math;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Random = UnityEngine.Random;

namespace Assets.Board
{
	public class Island : MonoBehaviour
	{
		public int Width;
		public int Height;
		public int FloodLevel = 1;
		public int StartAP = 3;
		public MapCamera Camera;
		public BoardTile[] TilePool;
		public Player[] PlayerTiles;
		public PlayerAvatar[] AvatarSlots;
		public GameLogic Game;
		public TextMeshProUGUI FloodLevelUI;
		public Sprite[] KeySprites;
		public TextMeshProUGUI Help;
		public InformationUI InformationUI;
		public AudioClip Sound_StartDay, Sound_Dig, Sound_Loot;
		public Sprite UnexploredImage;
		public Sprite[] CrystalImages;

		BoardTile[,] island;
		Player[] players;
		int selectedplayer=-1;
		IslandSelector selector;
		ActionType action;
		ItemFinder finder;
		AudioSource audiosource;

		void Awake()
		{
			audiosource = GetComponent<AudioSource>();
			selector = GetComponent<IslandSelector>();
			finder = GetComponent<ItemFinder>();

			// Difficulty 1 to 3 overrides the board size and starting flood level; any other value
			// keeps the values set on the component.
			switch(GameSettings.Get().Difficulty)
			{
				case 1:
					Width = 8;
					Height = 12;
					FloodLevel = 1;
					break;
				case 2:
					Width = 10;
					Height = 16;
					FloodLevel = 2;
					break;

				case 3:
					Width = 12;
					Height = 20;
					FloodLevel = 3;
					break;
			}

			if(FloodLevelUI != null)
				FloodLevelUI.text = FloodLevel.ToString();

			// Cells of this grid that stay null are water, so GetTile and GetNeighbours return
			// null or skip them.
			island = new BoardTile[Width, Height];
			// Indexed by (int)PlayerType, the same as PlayerTiles and AvatarSlots, so a slot stays
			// null when no prefab exists for that type.
			players = new Player[PlayerTiles.Length];
		}

		bool IsValid(int x, int y)
		{
			// Same bounds test as in GetTile, but without reading the grid.
			return x >= 0 && y >= 0 && x < Width && y < Height;
		}

		IEnumerable<ActionType> GetAvailableActions(BoardTile tile)
		{
			// Move is offered for any selected tile other than the player's own, and RaiseTile for
			// any flooded one, including the player's own tile.
			if(tile.X!=SelectedPlayer.X || tile.Y!=SelectedPlayer.Y)
				yield return ActionType.Move;

			if(tile.FloodLevel > 0)
				yield return ActionType.RaiseTile;

			if (tile.X == SelectedPlayer.X && tile.Y == SelectedPlayer.Y)
			{
				// Loot is offered only on the player's own tile, and only when another player
				// standing there holds an item above None.
				if(PlayersOnField().Sum(p => p.Inventory.Count(i => i > ItemType.None)) > 0)
					yield return ActionType.Loot;
			}

			// Special needs exactly three action points, and ExecuteAction then sets points to
			// zero, so it must be the first action of a turn.
			if(SelectedPlayer.ActionPoints==3)
				switch(SelectedPlayer.Type)
				{
					case PlayerType.Engineer:
						if(tile.FloodLevel > -1)
							yield return ActionType.Special;
						break;
				}
		}

		void OnPlayerMoved()
		{
			// When Explore reports a find, OnActionFinished is not called here.
			if(!Explore())
				OnActionFinished();
		}

		void Start()
		{
			// Half the grid becomes land, for example 8 by 12 gives 48 tiles.
			int digs = Width * Height >> 1;

			List<BoardTile> pool = new List<BoardTile>();
			// Every tile type with a minimum occurrence is added that many times first. The rest
			// is filled by weighted random picks among types still below their maximum.
			foreach(BoardTile tile in TilePool.Where(t=>t.MinimumOccurence>0))
				for(int i = 0; i < tile.MinimumOccurence; i++)
					pool.Add(tile);
			while(pool.Count < digs)
				pool.Add(TilePool.Where(t => pool.Count(e => e.Type == t.Type) < t.MaximumOccurence).RandomItem(t => t.Rate,XORShift64.Instance));

			int itemid = 0;

			MapGenerator generator = new MapGenerator();
			foreach(Vector2i pos in generator.Generate(Width,Height,digs))
			{
			       int x = pos.X;
			       int y = pos.Y;
				// Each generated position takes a random tile out of the pool, so each pooled
				// entry is placed at most once.
				int randomindex = XORShift64.NextInt(pool.Count);
				BoardTile tile = Instantiate(pool[randomindex]);
				if(tile.Type == BoardType.Ruins)
				{
					// Ruins get consecutive item values in generation order. Explore later uses
					// that value as the crystal they need and to index CrystalImages.
					tile.Item = (ItemType)itemid++;
					InformationUI.ShowRuinsInfo(tile, UnexploredImage, "These ruins are still unexplored. Perhaps there is something to find here?");
				}
				tile.X = x;
				tile.Y = y;
				// Odd rows are shifted half a column to form the hex layout. For example, cell
				// (2,3) lands at x = 3.75 and z = 1.2975.
				tile.gameObject.transform.position = new Vector3(x * 1.5f + ((y & 1) == 1 ? 0.75f : 0.0f), 0.0f, y * 0.4325f);
				tile.gameObject.transform.SetParent(transform,false);
				island[x, y] = tile;
				pool.RemoveAt(randomindex);
			}

			// Start tiles are drawn without replacement, so no two players begin on the same tile.
			List<BoardTile> startpositions = new List<BoardTile>(Tiles);

			foreach(PlayerType type in Enum.GetValues(typeof(PlayerType)))
			{
				if(PlayerTiles[(int)type]==null)
					continue;

				int index = XORShift64.NextInt(startpositions.Count);
				BoardTile start = startpositions[index];
				Player player = Instantiate(PlayerTiles[(int)type]);
				player.transform.position = new Vector3(0, -0.3f, 0.2f);
				player.transform.rotation = Quaternion.Euler(new Vector3(90, 0, 0));
				player.transform.SetParent(start.transform, false);
				player.X = start.X;
				player.Y = start.Y;
				player.MoveFinished+=OnPlayerMoved;
				players[(int)type] = player;
				AvatarSlots[(int)type].Player = player;
				startpositions.RemoveAt(index);
			}

			// Sixteen crystals, four of each kind, match the four-of-a-kind check that Explore
			// uses to unlock ruins.
			Queue<ItemType> keys = new Queue<ItemType>(new[]
			                                              {
				                                              ItemType.Crystal1, ItemType.Crystal1, ItemType.Crystal1, ItemType.Crystal1, ItemType.Crystal2,
				                                              ItemType.Crystal2,
				                                              ItemType.Crystal2, ItemType.Crystal2, ItemType.Crystal3, ItemType.Crystal3, ItemType.Crystal3,
				                                              ItemType.Crystal3, ItemType.Crystal4, ItemType.Crystal4, ItemType.Crystal4,
				                                              ItemType.Crystal4
			                                              });

            // Difficulty 2, for example, adds three flood traps.
            int floodtraps = 1 + GameSettings.Get().Difficulty;

			for(int i = 0; i < floodtraps; i++)
				keys.Enqueue(ItemType.FloodTrap);

			// Camp and ruins tiles never receive keys. The loop stops once the queue is empty, and
			// any keys left over when tiles run out are not placed.
			foreach(BoardTile tile in Tiles.Where(t=>t.Type!=BoardType.Camp && t.Type!=BoardType.Ruins).Shuffle(XORShift64.Instance))
			{
				tile.Item = keys.Dequeue();
				if(keys.Count==0)
					break;
			}

			StartRound();
		}

		public event Action SelectedPlayerChanged;
		public event Action PlayerMoved;

		void EndGame(string text)
		{
			selector.Clear();
			Game.EndGame(text);
		}

		bool Explore()
		{
			Player player = SelectedPlayer;

			if(player == null)
				return false;

			BoardTile tile = GetTile(player.X,player.Y);
			// A tile marked Looted, or any camp tile, has nothing to find, so a return visit does
			// nothing.
			if(tile.Item == ItemType.Looted || tile.Type==BoardType.Camp)
				return false;

			if(tile.Item == ItemType.FloodTrap)
			{
				finder.FindItem(player.transform.position+Vector3.up,ItemType.FloodTrap);
				tile.Item = ItemType.Looted;
				// A flood trap raises the global level, which sets how many tiles RaiseFlood picks
				// each round.
				FloodLevel++;
				if(FloodLevelUI != null)
					FloodLevelUI.text = FloodLevel.ToString();
				return true;
			}

			bool retval = false;

			if(tile.Type == BoardType.Ruins)
			{
				// The four crystals may be split among all players on this tile, the selected one
				// included. All of them are removed, and the finder gets the item five values past
				// the ruins' item.
				if(Players.Where(p => p.X == player.X && p.Y == player.Y).Sum(p => p.CountItem(tile.Item)) == 4)
				{
					foreach(Player playeronfield in Players.Where(p => p.X == player.X && p.Y == player.Y))
						playeronfield.RemoveItem(tile.Item);
					player.AddItem(tile.Item + 5);
					finder.FindItem(player.transform.position + Vector3.up,tile.Item + 5);
					retval = true;
					tile.Item = ItemType.Looted;

					if(Players.Sum(p => p.Inventory.Count(i => i >= ItemType.Artifact1 && i <= ItemType.Artifact4)) == 4)
						InformationUI.ShowCampInfo(Tiles.FirstOrDefault(t=>t.Type==BoardType.Camp),"You found all the artifacts and can leave the island now.");
				}
				else
					InformationUI.ShowRuinsInfo(tile,CrystalImages[(int)tile.Item],"These ruins are locked. You need to find 4 crystals to unlock them.");
			}
			else
			{
				if(tile.Item != ItemType.None)
				{
					finder.FindItem(player.transform.position + Vector3.up, tile.Item);
					player.AddItem(tile.Item);
					retval = true;
				}
				// Marked Looted even when the tile held nothing, so it is never explored again.
				tile.Item = ItemType.Looted;
			}

			return retval;
		}

		void SelectTiles()
		{
			// The previous selection is always cleared first, so an early return leaves nothing
			// selectable.
			selector.Clear();
			if(Game.IsGameOver)
				return;
			Player player = SelectedPlayer;

			if(player == null)
				return;

			if(player.ActionPoints == 0)
				return;

			foreach(BoardTile tile in GetNeighbours(player.X, player.Y))
				TrySelect(tile,false);
			TrySelect(GetTile(player.X, player.Y),false);

			if(player.ActionPoints == 3)
				switch(player.Type)
				{
					// With full points the Pilot may fly to any other tile that is not flooded and
					// not already selected as a neighbour.
					case PlayerType.Pilot:
						for(int y = 0; y < Height; y++)
							for(int x = 0; x < Width; x++)
							{
								if(x == player.X && y == player.Y)
									continue;
								BoardTile tile = GetTile(x, y);
								if(tile == null || selector.IsSelected(x, y) || tile.FloodLevel > 0)
									continue;
								TrySelect(tile,true);
							}
						break;

					// A Diver swims only from a neighbouring water cell, in a straight line, to
					// the first land tile along that direction.
					case PlayerType.Diver:
						foreach(HexDirection direction in HexLogic.Directions)
						{
							Vector2i neighbour = HexLogic.GetNeighbourPosition(player.X, player.Y, direction);
							if(!IsValid(neighbour.X, neighbour.Y))
								continue;
							BoardTile tile = GetTile(neighbour.X, neighbour.Y);
							if(tile == null)
								FindDiverPath(neighbour, direction);
						}
						break;
				}
		}

		void FindDiverPath(Vector2i position, HexDirection direction)
		{
			while(true)
			{
				// Steps one cell at a time. Water cells are passed over, and leaving the grid ends
				// the search without a target.
				position = HexLogic.GetNeighbourPosition(position.X, position.Y, direction);
				if(!IsValid(position.X,position.Y))
					return;
				BoardTile tile = GetTile(position.X, position.Y);
				if(tile != null)
				{
					TrySelect(tile,true);
					return;
				}
			}
		}

		void TrySelect(BoardTile tile,bool special)
		{
			ActionType[] actions = special ? new[] { ActionType.Special } : GetAvailableActions(tile).ToArray();

			if(!actions.Any())
				return;
			// Dug tiles carry flood level -1, so the value is clamped to zero before being passed
			// to the selector.
			selector.Select(tile.X, tile.Y,Math.Max(tile.FloodLevel,0), actions);
		}

		public BoardTile GetTile(int x, int y)
		{
			if(x < 0 || y < 0 || x >= Width || y >= Height)
				return null;

			return island[x, y];
		}

		bool IsGameFinished()
			=> Players.Where(p => p.Health > 0).SelectMany(p => p.Inventory.Where(i => i >= ItemType.Artifact1)).Count()
				== 4 && Players.Where(p => p.Health > 0).All(p => GetTile(p.X, p.Y).Type == BoardType.Camp);

		// called when a player called an action
		public void OnActionFinished()
		{
			Player player = SelectedPlayer;

			if(player == null || Game.IsGameOver)
				return;

			Camera.IgnoreOffset = false;
			Camera.Focus = player.transform.position;

			BoardTile tile = GetTile(player.X, player.Y);

			// Damage is applied after every action, so ending a move on deep water hurts at once.
			ApplyFlood(player);

			if(tile.Type == BoardType.Camp)
			{
				if(Players.Where(p=>p.Health>0).SelectMany(p => p.Inventory.Where(i => i >= ItemType.Artifact1)).Count() == 4)
				{
					// PlayersOnField leaves out the selected player, so the +1 makes this true
					// only when every living player shares the camp tile.
					if(Players.Count(p => p.Health > 0) == PlayersOnField().Count(p => p.Health > 0) + 1)
						SceneManager.LoadScene("Ending");
					else
					{
						Help.text = "All surviving players must return to camp to leave the island";
						Help.gameObject.SetActive(true);
					}
				}
				else
				{
					Help.text = "You need to retrieve all 4 artifacts from the ruins to leave the island";
					Help.gameObject.SetActive(true);
				}
			}
			else
				Help.gameObject.SetActive(false);

			// A player who died or spent their last point gives control to the next free player.
			if(player.ActionPoints > 0 && player.Health > 0)
				SelectTiles();
			else
				SelectFreePlayer();

			if(PlayerMoved != null)
				PlayerMoved();
		}

		void SelectFreePlayer()
		{
			// Picks the lowest-index living player with points left. If none remains, -1 hands
			// control to Game.StartRound.
			SelectedPlayerIndex = players.IndexOf(p => p != null && p.Health > 0 && p.ActionPoints > 0);
			if(SelectedPlayerIndex == -1)
				Game.StartRound();
		}

		public Player SelectedPlayer
		{
			get
			{
				if(SelectedPlayerIndex == -1)
					return null;
				return players[SelectedPlayerIndex];
			}
		}

		public int SelectedPlayerIndex
		{
			get { return selectedplayer; }
			set
			{
				// Setting the same index again does nothing, so re-selecting the current player
				// does not explore or refocus the camera again.
				if(selectedplayer == value || Game.IsGameOver)
					return;
				selectedplayer = value;
				if(selectedplayer != -1)
				{
					// A player with no points left cannot be selected, and the index falls back to
					// -1.
					if(SelectedPlayer.ActionPoints == 0)
						selectedplayer = -1;
					else
					{
						SelectTiles();
						// Selecting a player explores their current tile, which may pick up an
						// item or show ruins info.
						Explore();
						Camera.IgnoreOffset = false;
						Camera.Focus = SelectedPlayer.transform.position;
					}
				}

				// Every avatar is cleared before the chosen one is highlighted, so at most one
				// stays marked.
				foreach(PlayerAvatar slot in AvatarSlots)
				{
					if(slot == null)
						continue;
					slot.IsSelected = false;
				}
				if(selectedplayer > -1 && AvatarSlots[selectedplayer] != null)
					AvatarSlots[selectedplayer].IsSelected = true;

				if(SelectedPlayerChanged != null)
					SelectedPlayerChanged();
			}
		}

		IEnumerable<BoardTile> GetNeighbours(int x, int y)
		{
			foreach(Vector2i neighbour in HexLogic.GetNeighbours(x, y, 1, false))
			{
				if(neighbour.X < 0 || neighbour.Y < 0 || neighbour.X >= Width || neighbour.Y >= Height)
					continue;
				// Water cells are skipped, so only land tiles are returned.
				if(island[neighbour.X, neighbour.Y] != null)
					yield return island[neighbour.X, neighbour.Y];
			}
		}

		public IEnumerable<Player> Players
		{
			get
			{
				foreach(Player player in players)
					if(player != null)
						yield return player;
			}
		}

		IEnumerable<BoardTile> Tiles
		{
			// Walks the grid row by row, which fixes the order used for start positions and key
			// shuffling.
			get
			{
				for(int y = 0; y < Height; y++)
					for(int x = 0; x < Width; x++)
						if(island[x, y] != null)
							yield return island[x, y];
			}
		}

		bool IsImportant(BoardTile tile)
		{
			switch(tile.Type)
			{
				case BoardType.Forest:
				case BoardType.Cave:
				case BoardType.Desert:
				case BoardType.Green:
				case BoardType.Lake:
				case BoardType.Mountains:
					return false;
				case BoardType.Ruins:
					// Unlooted ruins count as important and can end the game when flooded; looted
					// ruins are treated like plain land.
					return tile.Item != ItemType.Looted;
				case BoardType.Camp:
					return true;
			}
			return false;
		}

		public IEnumerable<Player> PlayersOnField()
		{
			Player player = SelectedPlayer;
			if(player == null)
				yield break;

			// Returns the other players on the selected player's tile, never the selected player.
			foreach(Player p in Players.Where(p => p != player && p.X == player.X && p.Y == player.Y))
				yield return p;
		}

		// Raise the flood on random tiles - potentially ending the game
		public void RaiseFlood()
		{
			// The && binds first: a tile is a candidate if it is below level 3 with a positive
			// flood chance, or if it is important.
			List<BoardTile> tiles = new List<BoardTile>(Tiles.Where(t => t.FloodLevel < 3 && t.FloodChance > 0.0 || IsImportant(t)));
			// Each flood level adds three picks, for example level 2 floods six tiles.
			for(int i = 0; i < 3*FloodLevel; i++)
			{
				// Drier tiles weigh more, for example chance 0.5 gives weight 1.5 at level 0 but
				// only 0.5 at level 2.
				BoardTile tile = tiles.RandomItem(t => (3 - t.FloodLevel)*t.FloodChance,XORShift64.Instance);
				if(tile != null)
				{
					// An important tile already at level 2 is not raised; EndGame is called and
					// the camera shows the tile.
					if(tile.FloodLevel == 2 && IsImportant(tile))
					{
						switch(tile.Type)
						{
							case BoardType.Camp:
								EndGame("Your camp was destroyed by the flood");
								break;
							case BoardType.Ruins:
								EndGame("An artefact was lost in these sunken ruins");
								break;
						}
						Camera.IgnoreOffset = false;
						Camera.Focus = tile.transform.position;
					}
					else
						tile.FloodLevel++;

					if(tile.FloodLevel > 0 && IsImportant(tile))
						InformationUI.ShowFloodWarning(tile);
				}
				// Each picked tile leaves the list, so no tile rises more than once per round.
				tiles.Remove(tile);
			}
		}

		void ApplyFlood(Player player)
		{
			BoardTile tile = GetTile(player.X, player.Y);

			if(player.Type == PlayerType.Diver)
			{
				// Divers take damage only above level 2 and others above level 1. On a level 3
				// tile, for example, a Diver loses 1 health and others lose 2.
				if(tile.FloodLevel > 2)
					player.Health -= tile.FloodLevel - 2;
			}
			else if(tile.FloodLevel > 1)
				player.Health -= tile.FloodLevel - 1;

			if(player.Health <= 0)
				player.ShowDeadPose();
		}

		// Give all player action points and distribute flood
		public void StartRound()
		{
			if(Sound_StartDay != null)
				audiosource.PlayOneShot(Sound_StartDay, 0.5f);

			// The win check comes before flooding, so a finished party leaves before the island
			// sinks further.
			if(IsGameFinished())
			{
				SceneManager.LoadScene("Ending");
				return;
			}

			RaiseFlood();

			if(Game.IsGameOver)
				return;
			foreach(Player player in Players)
			{
				ApplyFlood(player);
				// Dead players get zero points, so SelectFreePlayer and the selected-index setter
				// skip them.
				player.ActionPoints = player.Health > 0 ? StartAP : 0;
			}

			if(players.Where(p => p != null).All(p => p.Health <= 0))
				EndGame("All adventurers are dead");
			else
			{
				if(SelectedPlayerIndex == -1)
					SelectFreePlayer();
				else
					SelectTiles();
			}
		}

		public void SelectPlayer(PlayerType type)
			=> SelectedPlayerIndex = players.IndexOf(p => p != null && p.Type == type);

		// Give all items of players from their tile to active player
		public void Loot()
		{
			Player player = SelectedPlayer;

			if(player == null)
				return;

			// Does nothing unless another player on the tile holds an item other than None.
			if(!PlayersOnField().Any(p => p.Inventory.Any(i => i != ItemType.None)))
				return;

			foreach(Player playeronfield in PlayersOnField())
			{
				foreach(ItemType item in playeronfield.Inventory.Where(i => i != ItemType.None))
					player.AddItem(item);
				// Items are copied first and the source inventory is then emptied, so nothing is
				// duplicated.
				playeronfield.ClearInventory();
			}
		}

		public void ExecuteAction(ActionType action,int x,int y)
		{
			// Only tiles offered by SelectTiles can be acted on, so the action rules in
			// GetAvailableActions hold here too.
			if(!selector.IsSelected(x,y))
				return;

			Player player = SelectedPlayer;

			if(player == null)
				return;

			// The point is spent and the selection cleared before the action starts, so no second
			// action can begin while it runs.
			player.ActionPoints--;
			selector.Clear();

			switch(action)
			{
				case ActionType.Move:
					// Moves finish through the MoveFinished handler, OnPlayerMoved, instead of
					// calling OnActionFinished here.
					player.MoveTo(GetTile(x, y));
					break;
				case ActionType.RaiseTile:
					StartCoroutine(DigTile(GetTile(x, y)));
					break;
				case ActionType.Loot:
					StartCoroutine(LootPlayer());
					break;
				case ActionType.Special:
					switch(player.Type)
					{
						case PlayerType.Pilot:
						case PlayerType.Diver:
							player.MoveTo(GetTile(x, y));
							break;
						case PlayerType.Engineer:
							StartCoroutine(SpecialDig(player.X, player.Y));
							break;
					}
					// Special always uses the rest of the turn, whatever type acted.
					player.ActionPoints = 0;
					break;
				default:
					throw new ArgumentOutOfRangeException("action", action, null);
			}
		}

		IEnumerator LootPlayer()
		{
			Loot();
			if(Sound_Loot != null)
			{
				AudioSource.PlayClipAtPoint(Sound_Loot, SelectedPlayer.transform.position);
				yield return new WaitForSeconds(Sound_Loot.length);
			}
			OnActionFinished();
		}

		IEnumerator SpecialDig(int x,int y)
		{
			foreach(BoardTile tile in HexLogic.GetNeighbours(x,y,1,true).Select(p=>GetTile(p.X,p.Y)).Where(t=>t != null))
			{
				// Every tile around the engineer gets level -1 and is dug one after another before
				// the action finishes.
				tile.FloodLevel = -1;
				yield return DigSingleTile(tile);
			}
			OnActionFinished();
		}

		IEnumerator DigSingleTile(BoardTile tile)
		{
			float cooldown = 0;
			// Waits until the tile's height is no longer below zero. While Sound_Dig is set, it
			// plays the clip and then pauses half a second before the next one.
			while(tile.transform.position.y < 0)
			{
				if(Sound_Dig != null)
				{
					if(cooldown > 0)
					{
						cooldown -= Time.deltaTime;
						yield return new WaitForEndOfFrame();
					}
					else
					{
						AudioSource.PlayClipAtPoint(Sound_Dig, tile.transform.position);
						yield return new WaitForSeconds(Sound_Dig.length);
						cooldown = 0.5f;
					}
				}
				else
					yield return new WaitForEndOfFrame();
			}
		}

		IEnumerator DigTile(BoardTile tile)
		{
			// A normal dig only brings the tile back to level 0, unlike the engineer's -1.
			tile.FloodLevel = 0;
			yield return DigSingleTile(tile);
			OnActionFinished();
		}
	}
}
