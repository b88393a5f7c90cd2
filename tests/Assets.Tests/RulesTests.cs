/*
 * Checks board rules and small components that need no loaded scene: hex neighbour positions,
 * island generation, inventory removal, tile sinking, banner fading, timed dialogue scripts and a
 * material factory. Components are added to fresh GameObjects, and time is advanced with Run("wait
 * ...") so Update-driven behaviour can be checked at chosen moments. AssertIsland is the shared
 * check that a generated map has the requested size, fits the board and is connected.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Board;
using Assets.Board.IslandTiles;
using Assets.Title;
using Assets.UI.Inventory;
using CaldeLia.Math;
using TMPro;
using UnityEngine;
using UnityEngine.PostProcessing;
using Xunit;

namespace Assets.Tests
{
	public class RulesTests : EngineTest
	{
		// neighbours in the order North, NorthEast, SouthEast, South, SouthWest, NorthWest
		[Theory]
		[InlineData(7, 5, new[] { 7, 7, 8, 6, 8, 4, 7, 3, 7, 4, 7, 6 })]
		[InlineData(0, 4, new[] { 0, 6, 0, 5, 0, 3, 0, 2, -1, 3, -1, 5 })]
		public void HexNeighboursShiftWithTheRowParity(int x, int y, int[] expected)
		{
			// each expected pair (x, y) belongs to one direction, so for odd row 5 north is (7,7)
			// and south (7,3), two rows away, while the diagonals shift x by +1; on even row 4
			// they shift x by -1, giving (-1,3) and (-1,5)
			Vector2i[] neighbours = Enumerable.Range(0, 6).Select(i => new Vector2i(expected[2 * i], expected[2 * i + 1])).ToArray();
			Assert.Equal(neighbours, HexLogic.Directions.Select(d => HexLogic.GetNeighbourPosition(x, y, d)));
			// radius 1 without the centre gives the same six tiles, compared as sorted sets
			// because GetNeighbours' order is not fixed here
			Assert.Equal(neighbours.OrderBy(p => p.ToString()), HexLogic.GetNeighbours(x, y, 1, false).OrderBy(p => p.ToString()));
			// radius 2 with the centre covers 1 + 6 + 12 = 19 distinct tiles, and (0,4) shows
			// positions off the board edge are returned too
			Assert.Equal(19, HexLogic.GetNeighbours(x, y, 2, true).Distinct().Count());
		}

		[Fact]
		public void MapGeneratorGrowsAConnectedIslandInsideTheBoard()
		{
			MapGenerator generator = new MapGenerator();
			// repeated 20 times since one Generate call may differ from the next
			for(int run = 0; run < 20; run++)
				AssertIsland(generator.Generate(8, 12, 30).ToList(), 8, 12, 30);
			// no tile of a 2x3 board has six neighbours on it, so the island fills it up to the edges
			AssertIsland(generator.Generate(2, 3, 6).ToList(), 2, 3, 6);
		}

		static void AssertIsland(List<Vector2i> map, int width, int height, int count)
		{
			// Distinct rejects duplicate tiles, so count tiles must be distinct positions within
			// width x height
			Assert.Equal(count, map.Distinct().Count());
			Assert.All(map, p => Assert.True(p.X >= 0 && p.X < width && p.Y >= 0 && p.Y < height, p.ToString()));
			HashSet<Vector2i> left = new HashSet<Vector2i>(map);
			Stack<Vector2i> todo = new Stack<Vector2i>(new[] { map[0] });
			left.Remove(map[0]);
			while(todo.Count > 0)
			{
				Vector2i p = todo.Pop();
				// HashSet.Remove is true only the first time a tile is met, so it both filters to
				// unvisited island tiles and marks them; whatever is left after the search is
				// unreachable from map[0]
				foreach(Vector2i n in HexLogic.GetNeighbours(p.X, p.Y, 1, false).Where(left.Remove))
					todo.Push(n);
			}
			Assert.Empty(left);
		}

		[Fact]
		public void RemoveItemTakesEveryItemOfThatKind()
		{
			Player player = new GameObject().AddComponent<Player>();
			foreach(ItemType item in new[] { ItemType.Crystal1, ItemType.Crystal2, ItemType.Crystal1, ItemType.Artifact1, ItemType.Crystal1 })
				player.AddItem(item);
			Assert.Equal(3, player.CountItem(ItemType.Crystal1));
			// all three Crystal1 go at once, and the other items keep their order
			player.RemoveItem(ItemType.Crystal1);
			Assert.Equal(0, player.CountItem(ItemType.Crystal1));
			Assert.Equal(new[] { ItemType.Crystal2, ItemType.Artifact1 }, player.Inventory);
		}

		[Fact]
		public void TileSettlesAtTheFloodLevelSetWhileItStillSinks()
		{
			BoardTile tile = new GameObject("Tile").AddComponent<BoardTile>();
			tile.FloodLevel = 2;
			Run("wait 0.2");
			// the level changes back to 0 while the tile is still moving towards 2, and after 2
			// seconds it rests at height 0, so the latest level wins
			tile.FloodLevel = 0;
			Run("wait 2");
			Assert.Equal(0f, tile.transform.position.y);
		}

		[Fact]
		public void BannerShownAgainWhileFadingIsFullyVisible()
		{
			FadeBanner banner = new GameObject("Banner").AddComponent<FadeBanner>();
			banner.Show("Day 1", 3);
			Run("wait 2.5");
			// shown again 2.5 seconds into its 3, while fading, and one second later the text is
			// at full alpha
			banner.Show("Day 2", 3);
			Run("wait 1");
			Assert.Equal(1, banner.GetComponent<TextMeshProUGUI>().color.a);
		}

		[Fact]
		public void DialogueTextScriptShowsBoxesForTheirTimePausesAndSkipsWaiting()
		{
			Dialogue dialogue = new GameObject("Dialogue").AddComponent<Dialogue>();
			dialogue.Boxes = Enumerable.Range(0, 3).Select(i =>
			{
				DialogBox box = new GameObject("Box" + i).AddComponent<DialogBox>();
				box.TextObject = box.gameObject.AddComponent<TextMeshProUGUI>();
				box.gameObject.SetActive(false);
				return box;
			}).ToArray();
			// lists every box as "name:text" when active and "-" when hidden, joined by "|"
			Func<string> shown = () => string.Join("|", dialogue.Boxes.Select(b => b.gameObject.activeSelf ? b.name + ":" + b.Text : "-"));

			// a blank line and the closing newline are passed over
			dialogue.StartDialogue(new TextAsset("0\t1\tHello\n0.5\n-1\t5\tThere\n\n2\t1\tEnd\n"));
			// "Hello" runs from 0 to 1 second and the "0.5" line pauses until 1.5; at 0.9 only
			// Box0 shows, at 1.2 none, at 1.7 boxes 1 and 2, and at 2.7 the 1 second of "End" is
			// over and talking has stopped
			Run("wait 0.9");
			Assert.Equal("Box0:Hello|-|-", shown());
			Assert.True(dialogue.Talking);
			Run("wait 0.3");
			Assert.Equal("-|-|-", shown());
			// after the pause "There" shows in box 1, and "End" follows beside it without waiting 5 seconds
			Run("wait 0.5");
			Assert.Equal("-|Box1:There|Box2:End", shown());
			Run("wait 1");
			Assert.Equal("-|-|-", shown());
			Assert.False(dialogue.Talking);
		}

		[Fact]
		public void MaterialFactoryMakesOneMaterialPerShaderAndDestroysThem()
		{
			// registered so the factory can find these names; "Hidden/Missing" is never registered
			// and so throws
			Shader.Register("Hidden/Post FX/Blur");
			Shader.Register("Grain");
			MaterialFactory factory = new MaterialFactory();
			Material blur = factory.Get("Hidden/Post FX/Blur");
			Material grain = factory.Get("Grain");
			Assert.Same(blur, factory.Get("Hidden/Post FX/Blur"));
			// the material name is "PostFX - " followed by the last part of the shader path
			Assert.Equal("PostFX - Blur", blur.name);
			Assert.Equal("PostFX - Grain", grain.name);
			Assert.Throws<ArgumentException>(() => factory.Get("Hidden/Missing"));
			factory.Dispose();
			// the == null checks use Unity's destroyed-object comparison, and a Get after Dispose
			// still gives a live material
			Assert.True(blur == null && grain == null);
			Assert.True(factory.Get("Grain") != null);
		}
	}
}
