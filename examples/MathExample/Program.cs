/*
 * Splits an L-shaped polygon into triangles and prints them, then builds a road graph over named
 * places. It asks GraphSolver for routes from Harbour to Tower and to Cave, which has no roads,
 * and prints each route as place names looked up by position.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CaldeLia.Math.Data;
using CaldeLia.Math.Geometry;
using CaldeLia.Math.Graphs;

namespace MathExample {

	/// <summary>
	/// a place on a map, distances are straight lines
	/// </summary>
	class Place : IGraphNode<Vector2f> {
		public Place(string name, float x, float y) {
			Name = name;
			Data = new Vector2f(x, y);
		}

		public string Name { get; }

		public Vector2f Data { get; }

		/// <summary>
		/// Straight-line distance to the given point: from Harbour (0,0) to Tower (6,3) it is √45,
		/// about 6.71.
		/// </summary>
		public double EstimateDistance(Vector2f data) {
			return System.Math.Sqrt((data - Data).MagnitudeSquare);
		}
	}

	/// <summary>
	/// a road between two places
	/// </summary>
	class Road : GraphEdge<Vector2f> {
		readonly double length;

		public Road(Place source, Place target, double length) : base(source, target) {
			this.length = length;
		}

		/// <summary>
		/// The weight is the length given, not the distance between the two ends.
		/// </summary>
		public override double Weight => length;
	}

	static class Program {
		static void Main() {
			// an L-shaped polygon, counterclockwise
			Vector2f[] polygon = {
				new Vector2f(0, 0), new Vector2f(4, 0), new Vector2f(4, 2),
				new Vector2f(2, 2), new Vector2f(2, 4), new Vector2f(0, 4)
			};
			Console.WriteLine("Triangles of an L-shaped polygon:");
			foreach(Triangle2 triangle in Triangulator.Triangulate(polygon))
				Console.WriteLine($"  ({triangle.A}) ({triangle.B}) ({triangle.C})");

			Place harbour = new Place("Harbour", 0, 0);
			Place mill = new Place("Mill", 3, 1);
			Place forest = new Place("Forest", 2, 4);
			Place tower = new Place("Tower", 6, 3);
			Place cave = new Place("Cave", 9, 9);
			List<Road> roads = new List<Road>();
			// Adds one road each way, so either end can start a trip.
			void Connect(Place a, Place b, double length) {
				roads.Add(new Road(a, b, length));
				roads.Add(new Road(b, a, length));
			}
			Connect(harbour, mill, 4);
			Connect(harbour, forest, 5);
			Connect(mill, tower, 9);
			Connect(forest, tower, 5);
			Graph<Vector2f> graph = new Graph<Vector2f>(roads);
			// Keys are positions, so no two places may share one, or ToDictionary throws.
			Dictionary<Vector2f, string> names = new Place[] {harbour, mill, forest, tower, cave}.ToDictionary(p => p.Data, p => p.Name);

			GraphSolver solver = new GraphSolver();
			foreach(Place target in new[] {tower, cave}) {
				// By weight, Harbour to Tower costs 10 via Forest and 13 via Mill.
				Solution<Vector2f> solution = solver.Solve(harbour, target, graph);
				Console.WriteLine($"Harbour to {target.Name}: {(solution.Solved ? "reached" : "not reached")} via {string.Join(" -> ", solution.Nodes.Select(n => names[n]))}");
			}
		}
	}
}
