using System;
using System.Collections.Generic;
using System.Linq;
using CaldeLia.Math;
using UnityEngine;

namespace Assets.Board
{
	/// <summary>
	/// hex grid of the island: tile (x,y) stands at x*1.5 (+0.75 on odd rows) and z = y*0.4325,
	/// so rows y±1 are the diagonal neighbours and rows y±2 the straight ones
	/// </summary>
	public static class HexLogic
	{
		public static readonly HexDirection[] Directions = (HexDirection[])Enum.GetValues(typeof(HexDirection));

		public static Vector2i GetNeighbourPosition(int x, int y, HexDirection direction)
		{
			// on odd rows the diagonal neighbours lie at x and x+1, on even rows at x-1 and x
			int left = (y & 1) == 1 ? x : x - 1;
			switch(direction)
			{
				case HexDirection.North:
					return new Vector2i(x, y + 2);
				case HexDirection.NorthEast:
					return new Vector2i(left + 1, y + 1);
				case HexDirection.SouthEast:
					return new Vector2i(left + 1, y - 1);
				case HexDirection.South:
					return new Vector2i(x, y - 2);
				case HexDirection.SouthWest:
					return new Vector2i(left, y - 1);
				case HexDirection.NorthWest:
					return new Vector2i(left, y + 1);
			}
			throw new ArgumentOutOfRangeException("direction", direction, null);
		}

		/// <summary>
		/// positions within radius steps of (x,y), board bounds not checked
		/// </summary>
		public static IEnumerable<Vector2i> GetNeighbours(int x, int y, int radius, bool includeself)
		{
			Vector2i center = new Vector2i(x, y);
			HashSet<Vector2i> found = new HashSet<Vector2i> { center };
			List<Vector2i> ring = new List<Vector2i> { center };
			for(int step = 0; step < radius; step++)
			{
				ring = ring.SelectMany(p => Directions.Select(d => GetNeighbourPosition(p.X, p.Y, d))).Where(found.Add).ToList();
				foreach(Vector2i position in ring)
					yield return position;
			}
			if(includeself)
				yield return center;
		}

		/// <summary>
		/// flat hexagon in the xz plane, centred on the origin
		/// </summary>
		public static Mesh CreateMesh(float width, float height)
		{
			float w = width * 0.5f, h = height * 0.5f;
			Mesh mesh = new Mesh();
			mesh.vertices = new[]
			{
				Vector3.zero, new Vector3(-w, 0, 0), new Vector3(-w * 0.5f, 0, h), new Vector3(w * 0.5f, 0, h),
				new Vector3(w, 0, 0), new Vector3(w * 0.5f, 0, -h), new Vector3(-w * 0.5f, 0, -h)
			};
			mesh.triangles = Enumerable.Range(0, 6).SelectMany(i => new[] { 0, i + 1, (i + 1) % 6 + 1 }).ToArray();
			mesh.RecalculateNormals();
			mesh.RecalculateBounds();
			return mesh;
		}
	}
}
