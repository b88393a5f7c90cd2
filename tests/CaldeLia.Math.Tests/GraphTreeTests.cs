/*
 * Checks the graph, tree and octree containers: path finding with GraphSolver over directed roads,
 * node removal, building a binary tree from a grid, octree splitting, adding from several threads,
 * following moved items, and frustum visibility. Place and Road are the test's graph types: a node
 * estimates its distance to a goal as a straight line, while each road carries its own weight.
 * Item and Node make the octree concrete; Item raises ItemChanged on every move so the tree can
 * find it again. OnTwoThreads runs one operation from two threads at once to check the tree's
 * shared state under concurrent calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using CaldeLia.Math.Data;
using CaldeLia.Math.Geometry;
using CaldeLia.Math.Geometry.Materials;
using CaldeLia.Math.Graphs;
using CaldeLia.Math.Trees;
using Xunit;

namespace CaldeLia.Math.Tests {

	public class GraphTreeTests {

		/// <summary>
		/// a node holding a 2D position, whose estimate to any goal is the straight-line distance
		/// </summary>
		class Place : IGraphNode<Vector2f> {
			public Place(float x, float y) {
				Data = new Vector2f(x, y);
			}

			public Vector2f Data { get; }

			public double EstimateDistance(Vector2f data) {
				return MathCore.SQRT((data - Data).MagnitudeSquare);
			}
		}

		/// <summary>
		/// a one-way edge whose weight is fixed at construction and can differ from the straight
		/// distance
		/// </summary>
		class Road : GraphEdge<Vector2f> {
			public Road(Place source, Place target, double weight) : base(source, target) {
				Weight = weight;
			}

			public override double Weight { get; }
		}

		/// <summary>
		/// straight lines favour the mill, about 3.61 from the tower against the forest's 4.12
		/// </summary>
		static readonly Place harbour = new Place(0, 0), mill = new Place(3, 1), forest = new Place(2, 4), tower = new Place(6, 3);

		// the mill looks nearer to the tower, but the road through the forest is shorter
		static readonly Graph<Vector2f> map = new Graph<Vector2f>(new[] {
			new Road(harbour, mill, 4), new Road(mill, harbour, 4), new Road(harbour, forest, 5),
			new Road(forest, harbour, 5), new Road(mill, tower, 9), new Road(forest, tower, 5)
		});

		[Fact]
		public void FindsTheShortestPath() {
			// harbour, forest, tower costs 5 + 5 = 10 against 4 + 9 = 13 through the mill
			Solution<Vector2f> solution = new GraphSolver().Solve(harbour, tower, map);
			Assert.True(solution.Solved);
			Assert.Equal(new[] {harbour.Data, forest.Data, tower.Data}, solution.Nodes);
		}

		[Fact]
		public void UnreachableTargetGivesThePathToTheNearestNode() {
			// (7,5) is not in the map; of the places reachable from the mill, the tower is nearest
			// to it at about 2.24, and the direct road of 9 beats 4 + 5 + 5 through harbour and
			// forest
			Solution<Vector2f> solution = new GraphSolver().Solve(mill, new Place(7, 5), map);
			Assert.False(solution.Solved);
			Assert.Equal(new[] {mill.Data, tower.Data}, solution.Nodes);
		}

		[Fact]
		public void FindsTheShortestPathPastEdgesThatLookNearer() {
			// a dead end after the first road found to the target, and a branch after it
			Place s = new Place(0, 0), a = new Place(9, 0), t = new Place(10, 0), b = new Place(5, 5), d = new Place(9.5f, 0);
			Graph<Vector2f> graph = new Graph<Vector2f>(new[] {
				new Road(s, a, 20), new Road(a, t, 1), new Road(s, b, 7.08), new Road(b, t, 7.08), new Road(a, d, 1)
			});
			Assert.Equal(new[] {s.Data, b.Data, t.Data}, new GraphSolver().Solve(s, t, graph).Nodes);

			// a shorter road to y is found after y's following node t was reached
			Place p = new Place(5, 0), x = new Place(6, 0), y = new Place(8, 0), q = new Place(3, 2), w = new Place(4, -5);
			graph = new Graph<Vector2f>(new[] {
				new Road(s, p, 10), new Road(p, x, 1), new Road(x, y, 10), new Road(y, t, 2),
				new Road(s, q, 3.606), new Road(q, x, 3.606), new Road(s, w, 6.41), new Road(w, y, 6.41)
			});
			Assert.Equal(new[] {s.Data, w.Data, y.Data, t.Data}, new GraphSolver().Solve(s, t, graph).Nodes);

			// roads both ways, each as long as the straight line
			Place[] places = {
				new Place(7.15f, 4.29f), new Place(8.37f, 8.15f), new Place(2.85f, 3.51f), new Place(5.19f, 0.69f),
				new Place(0.31f, 4.08f), new Place(4.43f, 2.19f), new Place(9.51f, 4.06f), new Place(4.17f, 6.86f)
			};
			List<Road> roads = new List<Road>();
			// each of the nine links becomes two roads, one each way, weighted by the straight
			// distance between its ends
			foreach((int from, int to) in new[] {(0, 2), (0, 3), (0, 4), (1, 3), (3, 4), (3, 5), (3, 6), (4, 7), (5, 7)}) {
				roads.Add(new Road(places[from], places[to], places[from].EstimateDistance(places[to].Data)));
				roads.Add(new Road(places[to], places[from], places[from].EstimateDistance(places[to].Data)));
			}
			Assert.Equal(new[] {0, 3, 5, 7}.Select(i => places[i].Data), new GraphSolver().Solve(places[0], places[7], new Graph<Vector2f>(roads)).Nodes);
		}

		[Fact]
		public void RemovedNodeLeavesNoRoadsToIt() {
			// a new graph from the map's edges, then forest is removed: harbour keeps only its
			// road to mill and no edge ends at forest
			Graph<Vector2f> graph = new Graph<Vector2f>(map.Edges);
			graph.RemoveNode(forest);
			Assert.DoesNotContain(forest, graph.Nodes);
			Assert.Equal(new[] {mill}, graph.GetNeighbours(harbour).Select(e => e.Target));
			Assert.DoesNotContain(graph.Edges, e => e.Target == forest);
		}

		[Fact]
		public void BuildsTreeFromGrid() {
			// the numbers 0 to 5 on a 3 x 2 grid; the root's X and Y of (1, 0.5) are the middle of
			// the cell positions 0..2 and 0..1
			BinaryTreeNode<int> root = BinaryTreeNode<int>.BuildTreeFromGrid(Enumerable.Range(0, 6).ToArray(), 3, 2);
			Assert.Equal((1f, 0.5f, 3f, 2f), (root.X, root.Y, root.Width, root.Height));
			List<BinaryTreeNode<int>> leaves = new List<BinaryTreeNode<int>>();
			void Collect(BinaryTreeNode<int> node) {
				if(node.Left == null)
					leaves.Add(node);
				else {
					// the two children's areas always add up to their parent's, so no cell is lost
					// or counted twice
					Assert.Equal(node.Left.Width * node.Left.Height + node.Right.Width * node.Right.Height, node.Width * node.Height);
					Collect(node.Left);
					Collect(node.Right);
				}
			}
			Collect(root);
			Assert.Equal(Enumerable.Range(0, 6), leaves.Select(l => l.Data));
			// leaf i sits at column i % 3 and row i / 3, e.g. 4 at (1,1), and depth-first,
			// left-first order yields 0 to 5
			Assert.All(leaves, l => Assert.Equal((l.Data % 3, l.Data / 3), ((int)l.X, (int)l.Y)));
		}

		/// <summary>
		/// a tree item whose moves are announced through ItemChanged, so the tree can re-file it
		/// </summary>
		public class Item : IChangingTreeItem {
			public Item(float x, float y, float z) {
				Location = new Vector3f(x, y, z);
			}

			public Vector3f Location { get; private set; }

			public event Action<IChangingTreeItem> ItemChanged;

			public void Move(float x, float y, float z) {
				Location = new Vector3f(x, y, z);
				ItemChanged?.Invoke(this);
			}
		}

		/// <summary>
		/// the minimal concrete node: a list kept in insertion order
		/// </summary>
		public class Node : OctTreeNode<Item> {
			readonly List<Item> items = new List<Item>();

			public Node(OctTreeNode<Item> parent, Vector3f center, Vector3f size) : base(parent, center, size) {
			}

			public override IEnumerable<Item> Items => items;

			public override int ItemCount => items.Count;

			public override void ClearItems() => items.Clear();

			public override void AddItem(Item item) => items.Add(item);

			public override void RemoveItem(Item item) => items.Remove(item);
		}

		[Fact]
		public void OctTreeSplitsAndRemoves() {
			OctTree<Item, Node> tree = new OctTree<Item, Node>(1, i => i.Location);
			Item a = new Item(1, 1, 1), b = new Item(-1, -1, -1), c = new Item(2, 2, 2);
			tree.Add(a);
			// with a threshold of 1 and a single item, the tree is one node holding it
			Assert.Equal((1, 1), (tree.ItemCount, tree.NodeCount));
			tree.Add(b);
			Assert.True(tree.Root.IsSplit);
			// a second item splits the root, leaving 3 nodes
			Assert.Equal((2, 3), (tree.ItemCount, tree.NodeCount));
			// a and c share leaves down to a small size
			tree.Add(c);
			Assert.Equal(3, tree.ItemCount);
			// c's leaf holds only c, so a and c were separated further down
			Assert.Equal(new[] {c}, tree.GetLeaf(tree.Root, c.Location).Items);
			tree.Remove(a);
			tree.Remove(b);
			Assert.Equal(new[] {c}, tree.Items);
		}

		/// <summary>
		/// runs the action on every second item in one thread and on the others in another, both
		/// starting at once
		/// </summary>
		static void OnTwoThreads(Item[] items, Action<Item> action) {
			Barrier start = new Barrier(2);
			Task.WaitAll(Enumerable.Range(0, 2).Select(first => Task.Factory.StartNew(() => {
				start.SignalAndWait();
				for(int i = first; i < items.Length; i += 2)
					action(items[i]);
			}, TaskCreationOptions.LongRunning)).ToArray());
		}

		[Fact]
		public void OctTreeHoldsItemsAtOneSpotAndAddsFromManyThreads() {
			// more items than the threshold at one spot stay together in one leaf
			OctTree<Item, Node> tree = new OctTree<Item, Node>(2, i => i.Location);
			Item[] stacked = Enumerable.Range(0, 4).Select(i => new Item(1, 1, 1)).ToArray();
			foreach(Item item in stacked)
				tree.Add(item);
			// four items at one spot exceed the threshold of 2 yet can't be separated by
			// splitting, so one leaf keeps all four
			Assert.Equal(stacked, tree.GetLeaf(tree.Root, stacked[0].Location).Items);
			// items added from several threads at once are all kept and each can be removed
			for(int round = 0; round < 50; round++) {
				tree = new OctTree<Item, Node>(4, i => i.Location);
				// 7 · 11 · 13 = 1001, so the remainders give every item its own position
				Item[] items = Enumerable.Range(0, 1001).Select(i => new Item(i % 7, i % 11, i % 13)).ToArray();
				// repeated 50 rounds, since interleavings vary between runs
				OnTwoThreads(items, tree.Add);
				Assert.Equal(items.Length, tree.ItemCount);
				OnTwoThreads(items, tree.Remove);
				Assert.Equal(0, tree.ItemCount);
			}
		}

		[Fact]
		public void OctTreeFollowsChangingItemsAndFindsVisibleOnes() {
			// the box 0..4 on each axis
			Frustum frustum = new Frustum(new[] {
				new Plane(new Vector3f(1, 0, 0), 0), new Plane(new Vector3f(-1, 0, 0), 4),
				new Plane(new Vector3f(0, 1, 0), 0), new Plane(new Vector3f(0, -1, 0), 4),
				new Plane(new Vector3f(0, 0, 1), 0), new Plane(new Vector3f(0, 0, -1), 4)
			});
			OctTree<Item, Node> tree = new OctTree<Item, Node>(1, i => i.Location);
			Item a = new Item(1, 1, 1), b = new Item(-1, -1, -1);
			tree.Add(a);
			tree.Add(b);
			Assert.Equal(new[] {a}, tree.GetVisibleItems(frustum));
			a.Move(-2, -2, -2);
			// after the move to (-2,-2,-2) nothing is visible, and the leaf at the new position
			// holds a, so the tree re-filed it on ItemChanged
			Assert.Empty(tree.GetVisibleItems(frustum));
			Assert.Contains(a, tree.GetLeaf(tree.Root, a.Location).Items);
			a.Move(3, 3, 3);
			Assert.Equal(new[] {a}, tree.GetVisibleItems(frustum));
			tree.Remove(a);
			a.Move(1, 1, 1);
			// a removed item is no longer followed, so moving it back into view doesn't re-add it
			Assert.Equal(new[] {b}, tree.Items);
		}

		[Fact]
		public void MeshMaterialConfigurationHoldsMeshAndMaterial() {
			// the configuration just keeps the name and the material it was given
			Material material = new Material();
			MeshMaterialConfiguration configuration = new MeshMaterialConfiguration("rock", material);
			Assert.Equal(("rock", material), (configuration.Mesh, configuration.Material));
		}
	}
}
