/*
 * Grows a connected random set of count cells on a width-by-height hex grid. It starts from one
 * random cell and then repeatedly picks a cell from the frontier of free neighbours. Each pick
 * adds that cell's own free in-bounds neighbours to the frontier, while fieldcounter tracks how
 * many placed cells border each frontier cell.
 */
using System.Collections.Generic;
using CaldeLia.Core.ComponentModel;
using CaldeLia.Core.Random;
using CaldeLia.Core.Random.RNG;
using CaldeLia.Math;

namespace Assets.Board
{
	public class MapGenerator
	{
		public IEnumerable<Vector2i> Generate(int width, int height, int count)
		{
			var fieldcounter = new Dictionary<Vector2i, int>();
			var map = new HashSet<Vector2i>();
			var availablefields = new HashSet<Vector2i>();

			int rx = XORShift64.NextInt(width);
			int ry = XORShift64.NextInt(height);
			map.Add(new Vector2i(rx, ry));
			foreach (Vector2i field in GetAvailable(rx, ry, width, height, map))
			{
				availablefields.Add(field);
				fieldcounter[field] = 1;
			}
			// The start cell counts toward count, so a count of 1 or less still returns just that
			// one cell.
			count--;
			while (count-- > 0)
			{
				// Each frontier cell is weighted 1 - n/6, where n is the number of placed cells it
				// borders. One placed neighbour gives 5/6, three give 1/2 and six give 0, so cells
				// with fewer placed neighbours are favoured.
				Vector2i field = availablefields.RandomItem(fc => 1 - fieldcounter[fc] / 6f, XORShift64.Instance);
				availablefields.Remove(field);
				map.Add(field);

				foreach (Vector2i available in GetAvailable(field.X, field.Y, width, height, map))
				{
					availablefields.Add(available);
					int counter;
					fieldcounter.TryGetValue(available, out counter);
					fieldcounter[available] = counter + 1;
				}
			}
			return map;
		}

		IEnumerable<Vector2i> GetAvailable(int x, int y, int width, int height, HashSet<Vector2i> fields)
		{
			foreach (Vector2i position in HexLogic.GetNeighbours(x, y, 1, false))
			{
				if (position.X >= 0 && position.X < width && position.Y >= 0 && position.Y < height && !fields.Contains(position))
					yield return position;
			}
		}
	}
}
