using System;
using System.Collections.Generic;

namespace CaldeLia.Core.Collections {

	/// <summary>
	/// extensions for enumerations
	/// </summary>
	public static class EnumerableExtensions {

		/// <summary>
		/// determines the index of the first item matching a predicate
		/// </summary>
		/// <returns>index of the first match, -1 when no item matches</returns>
		public static int IndexOf<T>(this IEnumerable<T> enumerable, Func<T, bool> predicate) {
			int index = 0;
			foreach(T item in enumerable) {
				if(predicate(item))
					return index;
				++index;
			}
			return -1;
		}
	}
}
