using System;
using System.Collections.Generic;

namespace CaldeLia.Core.Random {

	/// <summary>
	/// random picks from enumerations
	/// </summary>
	public static class RandomExtensions {

		/// <summary>
		/// picks an item with a chance proportional to its weight
		/// </summary>
		/// <param name="items">items to pick from</param>
		/// <param name="weight">weight of an item, items of weight 0 or less are never picked</param>
		/// <param name="random">generator to use</param>
		/// <returns>the picked item, default when no item can be picked</returns>
		public static T RandomItem<T>(this IEnumerable<T> items, Func<T, float> weight, System.Random random) {
			List<KeyValuePair<T, float>> candidates = new List<KeyValuePair<T, float>>();
			double total = 0;
			foreach(T item in items) {
				float itemweight = weight(item);
				if(itemweight <= 0)
					continue;
				candidates.Add(new KeyValuePair<T, float>(item, itemweight));
				total += itemweight;
			}

			if(candidates.Count == 0)
				return default(T);

			double pick = random.NextDouble() * total;
			foreach(KeyValuePair<T, float> candidate in candidates) {
				pick -= candidate.Value;
				if(pick < 0)
					return candidate.Key;
			}
			// rounding may leave a rest
			return candidates[candidates.Count - 1].Key;
		}

		/// <summary>
		/// returns the items in a random order
		/// </summary>
		public static IEnumerable<T> Shuffle<T>(this IEnumerable<T> items, System.Random random) {
			List<T> list = new List<T>(items);
			for(int i = list.Count - 1; i > 0; --i) {
				int j = random.Next(i + 1);
				T swap = list[i];
				list[i] = list[j];
				list[j] = swap;
			}
			return list;
		}
	}
}
