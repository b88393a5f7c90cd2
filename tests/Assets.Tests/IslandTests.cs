/*
 * Plays the Game scene through host command strings: clicks and presses go to the screen point
 * where the main camera shows a tile's selection marker. After each action, Settle repeats
 * half-second waits until the camera, the loot and the players have been idle for two checks in a
 * row. IslandTest keeps the island found after loading, plus helpers that read tiles, neighbours
 * and players fresh on each call, so they see changes made by earlier steps. IslandTests covers
 * setup per difficulty, markers and the radial menu, exploring, each player's special action,
 * looting, avatars and the camera.
 */
using System;
using System.Linq;
using Assets.Board;
using Assets.Board.IslandTiles;
using Assets.UI;
using Assets.UI.Inventory;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Assets.Tests
{
	/// <summary>
	/// plays the Game scene as a user does: clicks and long presses on the selection markers
	/// </summary>
	public abstract class IslandTest : EngineTest
	{
		/// <summary>
		/// Set by Start once the scene has loaded; it is null before that.
		/// </summary>
		protected Island island;

		protected void Start(int difficulty = 1)
		{
			GameSettings.Get().Difficulty = difficulty;
			Load("Game");
			island = Find<Island>();
			Settle();
		}

		/// <summary>
		/// lets the players, the loot and the camera come to rest
		/// </summary>
		protected static void Settle()
		{
			// calm counts checks in a row that found nothing busy and resets to 0 whenever
			// something moves. Two waits are the least; busy, busy, idle, idle takes four waits,
			// two seconds. The loop never ends if something keeps moving.
			for(int calm = 0; calm < 2; calm = Busy() ? 0 : calm + 1)
				Run("wait 0.5");
		}

		/// <summary>
		/// A player counts as busy until its local position is exactly the rest offset (0, -0.3,
		/// 0.2). Any live loot object also counts as busy.
		/// </summary>
		static bool Busy() => All<MapCamera>().Any(c => c.IsMoving) || All<Assets.Board.Items.Loot>().Any()
			|| All<Player>().Any(p => p.transform.localPosition != new Vector3(0, -0.3f, 0.2f));

		/// <summary>
		/// Takes at most one component per active object, the one GetComponent returns.
		/// </summary>
		protected static T[] All<T>() where T : Component
			=> EngineLoop.Objects.Where(o => o.activeInHierarchy).Select(o => o.GetComponent<T>()).Where(c => c != null).ToArray();

		/// <summary>
		/// Scans the grid row by row, index i giving x = i % Width and y = i / Width, and skips
		/// cells without a tile.
		/// </summary>
		protected BoardTile[] Tiles
			=> Enumerable.Range(0, island.Width * island.Height).Select(i => island.GetTile(i % island.Width, i / island.Width)).Where(t => t != null).ToArray();

		/// <summary>
		/// Neighbour positions that are off the board or hold no tile are dropped.
		/// </summary>
		protected BoardTile[] Neighbours(BoardTile tile)
			=> HexLogic.GetNeighbours(tile.X, tile.Y, 1, false).Select(p => island.GetTile(p.X, p.Y)).Where(t => t != null).ToArray();

		protected BoardTile TileOf(Player player) => island.GetTile(player.X, player.Y);

		protected Player Get(PlayerType type) => island.Players.Single(p => p.Type == type);

		/// <summary>
		/// Counts every player, dead or alive, so a tile under a dead player is not free.
		/// </summary>
		protected bool Free(BoardTile tile) => island.Players.All(p => TileOf(p) != tile);

		protected static SelectionObject[] Markers => All<SelectionObject>().Where(m => m.name == "selector").ToArray();

		/// <summary>
		/// Single throws when the tile has no marker or has more than one, failing the test.
		/// </summary>
		protected static SelectionObject Marker(BoardTile tile) => Markers.Single(m => m.X == tile.X && m.Y == tile.Y);

		/// <summary>
		/// Invariant formatting keeps the decimal point a '.' in the command whatever the culture.
		/// </summary>
		protected static string Screen(Vector3 world)
		{
			Vector3 p = Camera.main.WorldToScreenPoint(world);
			return FormattableString.Invariant($"{p.x} {p.y}");
		}

		protected static void Click(BoardTile tile)
		{
			Run("click " + Screen(Marker(tile).transform.position));
			Settle();
		}

		/// <summary>
		/// holds the button on the tile's marker until the radial menu opens
		/// </summary>
		protected static void Press(BoardTile tile) => Run("down " + Screen(Marker(tile).transform.position), "wait 1");

		/// <summary>
		/// Moves the held pointer to the screen centre of the menu button named after the action,
		/// then lets go there.
		/// </summary>
		protected static void Release(ActionType action)
		{
			Vector2 p = RectTransformUtility.GetScreenPosition((RectTransform)Named(action.ToString()).transform);
			Run(FormattableString.Invariant($"move {p.x} {p.y}"), "up");
			Settle();
		}

		/// <summary>
		/// a click on another avatar and then on this one lays out its markers anew
		/// </summary>
		protected void Select(PlayerType type)
		{
			// The % 3 keeps the other avatar within the three player types; for example, type 2
			// first presses the avatar of type 0.
			Run("press Avatar" + (PlayerType)(((int)type + 1) % 3), "press Avatar" + type);
			Settle();
		}

		/// <summary>
		/// An object that is missing or inactive gives null, so the test fails with an exception
		/// here.
		/// </summary>
		protected static string Text(string name) => Named(name).GetComponent<TMPro.TextMeshProUGUI>().text;
	}

	public class IslandTests : IslandTest
	{
		[Theory]
		[InlineData(1, 8, 12)]
		[InlineData(2, 10, 16)]
		[InlineData(3, 12, 20)]
		public void SetupFollowsTheDifficulty(int difficulty, int width, int height)
		{
			Start(difficulty);
			BoardTile[] tiles = Tiles;
			// Half the cells hold tiles; for example, 8 by 12 gives 96 cells and 48 tiles.
			Assert.Equal((width, height, width * height / 2), (island.Width, island.Height, tiles.Length));
			foreach(BoardTile kind in island.TilePool)
				Assert.InRange(tiles.Count(t => t.Type == kind.Type), kind.MinimumOccurence, kind.MaximumOccurence);
			BoardTile[] ruins = tiles.Where(t => t.Type == BoardType.Ruins).ToArray();
			// There are exactly four ruins, whose items are the values 0 to 3, one each.
			Assert.Equal(new[] { 0, 1, 2, 3 }, ruins.Select(t => (int)t.Item).OrderBy(i => i));
			Assert.Equal(ruins.ToHashSet(), All<RuinsInformation>().Select(h => h.Tile).ToHashSet());
			Assert.Equal(3, island.Players.Select(TileOf).Distinct().Count());
			// the first player explored its tile when it was selected
			foreach(ItemType crystal in new[] { ItemType.Crystal1, ItemType.Crystal2, ItemType.Crystal3, ItemType.Crystal4 })
				Assert.Equal(4, tiles.Count(t => t.Item == crystal && t.Type != BoardType.Ruins) + island.Players.Sum(p => p.CountItem(crystal)));
			// Traps plus the flood level equal 1 + 2 * difficulty; for difficulty 1, traps plus
			// level make 3. A trap explored at the first selection moves one from the count into
			// the level, so the sum holds either way.
			Assert.Equal(1 + difficulty, tiles.Count(t => t.Item == ItemType.FloodTrap) + island.FloodLevel - difficulty);
			Assert.Equal(island.FloodLevel.ToString(), Text("FloodLevel"));
			Assert.All(tiles.Where(t => t.Item != ItemType.Looted), t => Assert.False(t.ExploredImage.gameObject.activeSelf));
			// The starting flood totals 3 per difficulty step, for example 6 at difficulty 2.
			Assert.Equal(3 * difficulty, tiles.Sum(t => t.FloodLevel));
			// Warnings stand exactly on the flooded tiles whose type is Ruins or later in the
			// enum.
			Assert.Equal(tiles.Where(t => t.Type >= BoardType.Ruins && t.FloodLevel > 0).ToHashSet(), All<FloodWarning>().Select(h => h.Tile).ToHashSet());
			Player player = island.SelectedPlayer;
			Assert.Equal((3, true), (player.ActionPoints, player.Health > 0));
			Vector3 focus = Find<MapCamera>().Focus, position = player.transform.position;
			// Only x and z are compared, because the camera focus's height is not set from the
			// player.
			Assert.Equal((position.x, position.z), (focus.x, focus.z));
		}

		[Fact]
		public void MarkersRunTheDefaultActionOnAClickAndTheMenuChoiceOnALongPress()
		{
			Start();
			Player player = island.SelectedPlayer;
			BoardTile here = TileOf(player), next = Neighbours(here)[0];
			// Markers cover exactly the player's tile and each of its neighbours.
			Assert.Equal(Neighbours(here).Append(here).Select(t => (t.X, t.Y)).OrderBy(p => p), Markers.Select(m => (m.X, m.Y)).OrderBy(p => p));
			// The material name carries the flood level with negatives shown as 0, so a dug tile
			// at -1 shows Flood0.
			Assert.All(Markers, m => Assert.Equal("Flood" + Math.Max(island.GetTile(m.X, m.Y).FloodLevel, 0), m.GetComponent<MeshRenderer>().material.name));
			next.FloodLevel = 1;
			Click(next);
			// The step costs one action point, 3 down to 2.
			Assert.Equal((next.X, next.Y, 2), (player.X, player.Y, player.ActionPoints));
			Press(next);
			ArcActions arc = Find<ArcActions>();
			Assert.Equal(new[] { ActionType.RaiseTile }, Marker(next).AvailableActions);
			// Every menu action except RaiseTile shows as locked.
			Assert.All(arc.SideActions.Append(arc.MainAction), a => Assert.Equal(a.Action != ActionType.RaiseTile, a.IsLocked));
			Release(ActionType.RaiseTile);
			// The raise takes the level from 1 to 0 and costs another point, 2 down to 1.
			Assert.Equal((0, 1), (next.FloodLevel, player.ActionPoints));
			Assert.False(arc.gameObject.activeSelf);
		}

		[Fact]
		public void ExploringFindsCrystalsAndFloodTraps()
		{
			Start();
			// plain means a type before Ruins in the enum; next is a plain tile with a plain
			// neighbour, so there is a second tile to walk on to.
			Func<BoardTile, bool> plain = t => t.Type < BoardType.Ruins, next = t => plain(t) && Neighbours(t).Any(plain);
			Player player = island.Players.First(p => Neighbours(TileOf(p)).Any(next));
			Select(player.Type);
			BoardTile crystal = Neighbours(TileOf(player)).First(next);
			BoardTile trap = Neighbours(crystal).First(plain);
			crystal.Item = ItemType.Crystal3;
			int count = player.CountItem(ItemType.Crystal3), level = island.FloodLevel;
			// Waits instead of using Click because Settle waits for the loot object to go away,
			// and the loot is read here before it does.
			Run("click " + Screen(Marker(crystal).transform.position), "wait 1");
			Transform loot = Named("Crystal3Loot(Clone)").transform;
			float y = loot.position.y;
			Settle();
			// The loot object rises while it is shown.
			Assert.True(loot.position.y > y);
			Assert.Equal(count + 1, player.CountItem(ItemType.Crystal3));
			trap.Item = ItemType.FloodTrap;
			Click(trap);
			// A found trap raises the island's flood level by one and leaves the tile looted.
			Assert.Equal((level + 1).ToString(), Text("FloodLevel"));
			Assert.Equal(ItemType.Looted, trap.Item);
		}

		[Fact]
		public void EngineerDigsItsTileAndAllNeighboursAtFullActionPoints()
		{
			Start();
			Player engineer = island.SelectedPlayer;
			Assert.Equal(PlayerType.Engineer, engineer.Type);
			BoardTile here = TileOf(engineer);
			Press(here);
			Release(ActionType.Special);
			// The special action digs the engineer's tile and every neighbour down to -1.
			Assert.All(Neighbours(here).Append(here), t => Assert.Equal(-1, t.FloodLevel));
			Assert.Equal(0, engineer.ActionPoints);
			// its turn is over: the next free player acts
			Assert.NotEqual(engineer, island.SelectedPlayer);
			// The avatar's count follows the spent points.
			Assert.Equal("0", island.AvatarSlots[(int)PlayerType.Engineer].ActionPoints.text);
		}

		[Fact]
		public void PilotFliesToAnyDryTileAndRaisesItThere()
		{
			Start();
			Player pilot = Get(PlayerType.Pilot);
			// The target's type is Ruins or later, it is free, and it is not a neighbour, so
			// reaching it takes a flight.
			BoardTile target = Tiles.First(t => t.Type >= BoardType.Ruins && Free(t) && !Neighbours(TileOf(pilot)).Contains(t));
			foreach(BoardTile tile in Tiles)
				tile.FloodChance = 0;
			// The target is the only tile that can flood, so the next day's rise is seen on it
			// alone.
			target.FloodChance = 1;
			target.FloodLevel = 0;
			Get(PlayerType.Engineer).ActionPoints = Get(PlayerType.Diver).ActionPoints = 0;
			Select(PlayerType.Pilot);
			BoardTile[] near = Neighbours(TileOf(pilot)).Append(TileOf(pilot)).ToArray();
			// Beyond the pilot's own tile and its neighbours, a tile has a marker exactly when its
			// level is 0 or below.
			Assert.All(Tiles.Where(t => !near.Contains(t)), t => Assert.Equal(t.FloodLevel <= 0, Markers.Any(m => m.X == t.X && m.Y == t.Y)));
			Click(target);
			Assert.Equal(TileOf(pilot), target);
			// the next day floods the target only
			Assert.Equal(1, target.FloodLevel);
			FloodWarning warning = All<FloodWarning>().Single(h => h.Tile == target);
			Assert.True(warning.Image.gameObject.activeSelf);
			// Selecting again on the new day lays out the markers so the pilot's own tile can be
			// pressed.
			Select(PlayerType.Pilot);
			Press(target);
			Release(ActionType.RaiseTile);
			Assert.False(warning.Image.gameObject.activeSelf);
		}

		[Fact]
		public void DiverSwimsAlongADirectionAcrossWaterToTheNextTile()
		{
			Start();
			// Checks only that a position lies inside the grid.
			Func<int, int, bool> valid = (x, y) => x >= 0 && y >= 0 && x < island.Width && y < island.Height;
			(BoardTile start, BoardTile end) = Tiles.SelectMany(t => HexLogic.Directions.Select(d =>
			{
				// The first step along the direction must land on an empty cell inside the grid.
				// The search then keeps going while cells stay empty and takes the first tile
				// reached, or null if it runs off the grid.
				var p = HexLogic.GetNeighbourPosition(t.X, t.Y, d);
				if(!valid(p.X, p.Y) || island.GetTile(p.X, p.Y) != null)
					return (t, null);
				while(valid(p.X, p.Y) && island.GetTile(p.X, p.Y) == null)
					p = HexLogic.GetNeighbourPosition(p.X, p.Y, d);
				return (t, valid(p.X, p.Y) ? island.GetTile(p.X, p.Y) : null);
			})).First(s => s.Item2 != null);
			Player diver = Get(PlayerType.Diver);
			Select(PlayerType.Diver);
			// Marking the start looted means arriving there finds nothing.
			start.Item = ItemType.Looted;
			diver.MoveTo(start);
			// MoveTo only starts the walk, so waiting continues until the diver's position reaches
			// the start.
			while(TileOf(diver) != start)
				Run("wait 1");
			Settle();
			// A tile across water offers only the special action.
			Assert.Equal(new[] { ActionType.Special }, Marker(end).AvailableActions);
			Click(end);
			// The swim leaves the diver with no action points.
			Assert.Equal((end, 0), (TileOf(diver), diver.ActionPoints));
		}

		[Fact]
		public void LootTakesTheItemsOfThePlayersOnTheSameTile()
		{
			Start();
			Player engineer = island.SelectedPlayer, pilot = Get(PlayerType.Pilot);
			BoardTile here = TileOf(engineer);
			here.FloodLevel = 0;
			engineer.AddItem(ItemType.Crystal1);
			pilot.AddItem(ItemType.Crystal2);
			pilot.AddItem(ItemType.Artifact1);
			// Taking the diver out leaves only the engineer as the next player once the pilot's
			// points run out.
			Get(PlayerType.Diver).ActionPoints = 0;
			Select(PlayerType.Pilot);
			Click(here);
			// a flight leaves the pilot without action points, a step does not
			Player looter = island.SelectedPlayer, looted = looter == pilot ? engineer : pilot;
			// The combined inventory is sorted so it can be compared with the looter's afterwards
			// whatever the order.
			ItemType[] all = looter.Inventory.Concat(looted.Inventory).OrderBy(i => i).ToArray();
			// A click on the looter's own tile takes every item of the other player there.
			Click(here);
			Assert.Equal(all, looter.Inventory.OrderBy(i => i));
			Assert.Empty(looted.Inventory);
		}

		[Fact]
		public void AvatarsSelectTheirPlayerAndShowItsState()
		{
			Start();
			Player diver = Get(PlayerType.Diver);
			diver.AddItem(ItemType.Crystal4);
			diver.Health = 2;
			// A single press selects the diver, without the double press that Select uses.
			Run("press AvatarDiver");
			Assert.Same(diver, island.SelectedPlayer);
			Click(Neighbours(TileOf(diver))[0]);
			foreach(PlayerAvatar avatar in All<PlayerAvatar>())
			{
				Player player = avatar.Player;
				Assert.Equal(player == diver, avatar.Selection.activeSelf);
				Assert.Equal((player.Health.ToString(), player.ActionPoints.ToString()), (avatar.Health.text, avatar.ActionPoints.text));
				// The active item slots show the inventory's key sprites in inventory order.
				Assert.Equal(player.Inventory.Select(i => island.KeySprites[(int)i]), avatar.Items.Where(i => i.gameObject.activeSelf).Select(i => i.sprite));
			}
		}

		[Fact]
		public void CameraFollowsTheActingPlayerScrollsZoomsAndEscapeLeaves()
		{
			Start();
			MapCamera camera = Find<MapCamera>();
			Player player = island.SelectedPlayer;
			Click(Neighbours(TileOf(player))[0]);
			Assert.Equal((player.transform.position.x, player.transform.position.z), (camera.Focus.x, camera.Focus.z));
			// After settling, the camera sits within 0.05 of its focus plus offset.
			Assert.True((camera.Focus + camera.Offset - camera.transform.position).magnitude < 0.05f);
			Run("down 640 360", "move 600 360", "move -20000 -20000", "up");
			// The drag far to the lower left pins the focus at its upper limit; for example, 8 by
			// 12 gives (12, 5.19).
			Assert.Equal((island.Width * 1.5f, island.Height * 0.4325f), (camera.Focus.x, camera.Focus.z));
			Run("down 640 360 1", "move 640 340");
			// A 20-pixel drag with button 1 sets the offset height to 7.4.
			Assert.Equal(7.4f, camera.Offset.y, 3);
			Run("move 640 -5000", "up 1");
			// A far drag stops the offset height at 1.
			Assert.Equal(1, camera.Offset.y);
			Run("key Escape");
			Assert.Equal("TitleMenu", SceneManager.ActiveSceneName);
		}
	}
}
