/*
 * Checks the island's rules by driving the Game scene after forcing tile flood levels, flood
 * chances, health and action points to known values. Most tests zero the other players' action
 * points and then call Fly, so the pilot's flight ends the day and the day's flooding and damage
 * act on numbers set beforehand. Start loads the scene and lets it settle before each test edits
 * anything. The asserts then read tile levels, health, banner and help texts, and the active
 * scene.
 */
using System.Linq;
using Assets.Board;
using Assets.Board.IslandTiles;
using Assets.UI.Inventory;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Assets.Tests
{
	/// <summary>
	/// the rules the island rests on: flood, damage, ruins, winning and losing
	/// </summary>
	public class IslandRulesTests : IslandTest
	{
		/// <summary>
		/// the pilot flies to a free dry tile, which then gets that flood level; when no one else
		/// has action points left, the next day starts
		/// </summary>
		void Fly(int level)
		{
			Player pilot = Get(PlayerType.Pilot);
			Select(PlayerType.Pilot);
			// Leaving out neighbouring tiles makes the click a flight rather than a step. A far
			// tile has a marker only while it is dry, as the pilot test checks.
			BoardTile target = Tiles.First(t => t.FloodLevel <= 0 && Free(t) && !Neighbours(TileOf(pilot)).Contains(t));
			// Set after Select laid out the markers, so the marker stays even for a level above 0.
			// Flood chance 0 keeps the new day from raising the landing tile, so the pilot ends on
			// exactly this level.
			target.FloodChance = 0;
			target.FloodLevel = level;
			Click(target);
		}

		[Theory]
		[InlineData(BoardType.Camp, "Your camp was destroyed by the flood")]
		[InlineData(BoardType.Ruins, "An artefact was lost in these sunken ruins")]
		public void FloodSinkingTheCampOrUnlootedRuinsEndsTheGame(BoardType type, string text)
		{
			Start();
			// For Ruins both picks come from the same type but from opposite ends of the scan, so
			// they differ; for Camp, looted is any ruins tile.
			BoardTile sinking = Tiles.First(t => t.Type == type), looted = Tiles.Last(t => t.Type == BoardType.Ruins);
			// Marking these ruins looted means their sinking must not end the game.
			looted.Item = ItemType.Looted;
			foreach(BoardTile tile in Tiles)
				tile.FloodChance = 0;
			// Both tiles start at level 2 with a certain flood. Only the looted ruins reach 3; the
			// tile under test is left at 2 while the game-over text shows.
			foreach(BoardTile tile in new[] { sinking, looted })
			{
				tile.FloodChance = 1;
				tile.FloodLevel = 2;
			}
			// With no one else able to act, the pilot's flight starts the next day and its
			// flooding.
			Get(PlayerType.Engineer).ActionPoints = Get(PlayerType.Diver).ActionPoints = 0;
			Fly(0);
			Assert.Equal((2, 3), (sinking.FloodLevel, looted.FloodLevel));
			Assert.Equal(text, Text("GameOver"));
			// Game over removes every selection marker.
			Assert.Empty(Markers);
			// A click at 640 360 on the game-over screen returns to the title menu.
			Run("click 640 360");
			Assert.Equal("TitleMenu", SceneManager.ActiveSceneName);
		}

		[Fact]
		public void EachDayFloodsAndHurtsPlayersOnDeepWaterBeyondTheirTolerance()
		{
			Start();
			Player engineer = Get(PlayerType.Engineer), pilot = Get(PlayerType.Pilot), diver = Get(PlayerType.Diver);
			Player[] others = { engineer, diver };
			// The other two players stand on level 2 tiles that the day won't raise, with no
			// action points left, so they are hurt but their tiles stay as set.
			foreach(Player player in others)
			{
				TileOf(player).FloodChance = 0;
				TileOf(player).FloodLevel = 2;
				player.ActionPoints = 0;
			}
			// The total is taken over tiles that can still flood. The landing tile and the
			// players' tiles have chance 0, so they drop out of both this sum and the later one.
			int flood = Tiles.Where(t => t.FloodChance > 0).Sum(t => t.FloodLevel);
			Fly(0);
			Assert.Equal("Day 2", Text("Banner"));
			// The day adds 3 times the island's flood level to that total. For example, at flood
			// level 1 the sum rises by 3.
			Assert.Equal(flood + 3 * island.FloodLevel, Tiles.Where(t => t.FloodChance > 0).Sum(t => t.FloodLevel));
			// on level 2 the diver keeps its health, the others lose one
			Assert.Equal((2, 3, 3), (engineer.Health, pilot.Health, diver.Health));
			// Each new day gives every player 3 action points again.
			Assert.All(island.Players, p => Assert.Equal(3, p.ActionPoints));
			foreach(BoardTile tile in Tiles)
				tile.FloodChance = 0;
			foreach(Player player in others)
			{
				TileOf(player).FloodLevel = 3;
				player.ActionPoints = 0;
			}
			// At 1 health the diver's loss of one on level 3 leaves exactly 0.
			diver.Health = 1;
			Fly(3);
			Assert.Equal("Day 3", Text("Banner"));
			// on level 3 the diver loses one, the others two
			Assert.Equal((0, 0), (engineer.Health, diver.Health));
			// Every player, including the pilot who landed on level 3, ends at 0 or below and lies
			// turned to Euler(90, 0, 90).
			Assert.All(island.Players, p => Assert.True(p.Health <= 0 && p.transform.localRotation == Quaternion.Euler(90, 0, 90)));
			Assert.Equal("All adventurers are dead", Text("GameOver"));
		}

		[Fact]
		public void APlayerDrownedInItsTurnStopsAndTheNextOneActs()
		{
			Start();
			// Picks a non-diver with a free neighbour, since the diver tolerates deeper water.
			Player drowning = island.Players.First(p => p.Type != PlayerType.Diver && Neighbours(TileOf(p)).Any(Free));
			Select(drowning.Type);
			BoardTile deep = Neighbours(TileOf(drowning)).First(Free);
			// A looted tile yields nothing, so only the drowning is tested.
			deep.Item = ItemType.Looted;
			deep.FloodLevel = 3;
			drowning.Health = 1;
			Click(deep);
			// The player still ends on the deep tile, and the step has cost one action point, 3
			// down to 2.
			Assert.Equal((deep, 2), (TileOf(drowning), drowning.ActionPoints));
			Player next = island.SelectedPlayer;
			// The selection passes to another living player who still has action points.
			Assert.True(next != drowning && next.Health > 0 && next.ActionPoints > 0);
			// its avatar shows no health below zero
			Assert.Equal("0", island.AvatarSlots[(int)drowning.Type].Health.text);
		}

		[Fact]
		public void RuinsOpenWithFourCrystalsAndAllArtifactsPointToTheCamp()
		{
			Start();
			Player pilot = Get(PlayerType.Pilot);
			// The ruins' item is the crystal type they need. Dropping their flood level keeps the
			// flood warning hidden until it is set later in this test.
			BoardTile ruins = Tiles.First(t => t.Type == BoardType.Ruins && Free(t));
			ItemType crystal = ruins.Item;
			ruins.FloodLevel = 0;
			Select(PlayerType.Pilot);
			// Removing one and adding three leaves the pilot with exactly three of the key
			// crystal, one short of opening, whether or not it already held one.
			pilot.RemoveItem(crystal);
			for(int i = 0; i < 3; i++)
				pilot.AddItem(crystal);
			// Adds the item five values after each other crystal. Once these ruins add crystal + 5
			// (checked below), the camp hint reports that all artifacts were found.
			foreach(ItemType other in new[] { ItemType.Crystal1, ItemType.Crystal2, ItemType.Crystal3, ItemType.Crystal4 }.Where(c => c != crystal))
				pilot.AddItem(other + 5);
			// With only three crystals the ruins stay locked. The hint shows that crystal's image,
			// and neither the ruins' item nor the pilot's crystals change.
			Click(ruins);
			RuinsInformation hint = All<RuinsInformation>().Single(h => h.Tile == ruins);
			Assert.Equal((island.CrystalImages[(int)crystal], true), (hint.Image.sprite, hint.Image.gameObject.activeSelf));
			Assert.Equal("These ruins are locked. You need to find 4 crystals to unlock them.", hint.Text.text);
			Assert.Equal((crystal, 3), (ruins.Item, pilot.CountItem(crystal)));
			ruins.FloodLevel = 1;
			island.InformationUI.ShowFloodWarning(ruins);
			FloodWarning warning = All<FloodWarning>().Single(h => h.Tile == ruins);
			// The warning shows only after a short wait.
			Run("wait 0.1");
			Assert.True(warning.Image.gameObject.activeSelf);
			// The fourth crystal plus a fresh selection opens the ruins, because selecting a
			// player explores its tile. The ruins become Looted, all four crystals are spent and
			// one crystal + 5 is gained.
			pilot.AddItem(crystal);
			pilot.ActionPoints = 3;
			Select(PlayerType.Pilot);
			Assert.Equal((ItemType.Looted, 0, 1), (ruins.Item, pilot.CountItem(crystal), pilot.CountItem(crystal + 5)));
			// looted ruins no longer matter: neither hint shows
			Assert.False(hint.Image.gameObject.activeSelf || warning.Image.gameObject.activeSelf);
			CampInformation camp = All<CampInformation>().Single();
			Assert.Equal(BoardType.Camp, camp.Tile.Type);
			Assert.Equal(("You found all the artifacts and can leave the island now.", true), (camp.Text.text, camp.Text.gameObject.activeSelf));
		}

		[Fact]
		public void SurvivorsAwayFromTheCampKeepTheGameGoing()
		{
			Start();
			Player pilot = Get(PlayerType.Pilot);
			BoardTile camp = Tiles.Single(t => t.Type == BoardType.Camp);
			foreach(BoardTile tile in Tiles)
				tile.FloodChance = 0;
			camp.FloodLevel = 0;
			// Gives the pilot every artifact, so only the survivors' positions can block the win.
			for(ItemType artifact = ItemType.Artifact1; artifact <= ItemType.Artifact4; artifact++)
				pilot.AddItem(artifact);
			Player away = island.Players.First(p => p != pilot && TileOf(p) != camp);
			Player dead = island.Players.Single(p => p != pilot && p != away);
			foreach(Player player in new[] { away, dead })
			{
				// Setting both to health 0 leaves the pilot as the only survivor for the first
				// flight.
				player.Health = 0;
				player.ActionPoints = 0;
			}
			// the only survivor holds all artifacts but flies away from the camp: the next day starts
			Select(PlayerType.Pilot);
			Click(Tiles.First(t => t != camp && t.FloodLevel <= 0 && Free(t) && !Neighbours(TileOf(pilot)).Contains(t)));
			Assert.Equal("Game", SceneManager.ActiveSceneName);
			Assert.Equal("Day 2", Text("Banner"));
			// a dead player on the camp doesn't stand in for a survivor elsewhere
			(dead.X, dead.Y, away.Health) = (camp.X, camp.Y, 3);
			Click(camp);
			Assert.Equal("Game", SceneManager.ActiveSceneName);
			Assert.Equal("All surviving players must return to camp to leave the island", Text("Help"));
		}

		[Fact]
		public void ReachingTheCampWithAllFourArtifactsWins()
		{
			Start();
			Player pilot = Get(PlayerType.Pilot);
			BoardTile camp = Tiles.Single(t => t.Type == BoardType.Camp);
			foreach(BoardTile tile in Tiles)
				tile.FloodChance = 0;
			// everyone alive must be at the camp: the others die unless they stand there
			foreach(Player player in island.Players.Where(p => p != pilot))
			{
				// Each other player stays alive only if it already stands on the camp, so every
				// survivor is there.
				player.Health = TileOf(player) == camp ? 3 : 0;
				player.ActionPoints = 0;
			}
			// Keeps the camp dry so that Select gives it a marker even when it is far away.
			camp.FloodLevel = 0;
			Select(PlayerType.Pilot);
			// A pilot already on the camp steps off and is selected again, so the later click
			// moves it onto the camp.
			if(TileOf(pilot) == camp)
			{
				Click(Neighbours(camp)[0]);
				Select(PlayerType.Pilot);
			}
			// The < stops at Artifact3, leaving the fourth missing for the first attempt.
			for(ItemType artifact = ItemType.Artifact1; artifact < ItemType.Artifact4; artifact++)
				pilot.AddItem(artifact);
			// Raised after the markers were laid out, so the camp keeps its marker. The win below
			// happens on a flooded camp.
			camp.FloodLevel = 1;
			Click(camp);
			Assert.Equal("You need to retrieve all 4 artifacts from the ruins to leave the island", Text("Help"));
			pilot.AddItem(ItemType.Artifact4);
			Click(camp);
			Assert.Equal("Ending", SceneManager.ActiveSceneName);
		}
	}
}
