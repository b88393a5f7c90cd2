using System.Collections.Generic;

namespace CaldeLia.Core.Collections {

	/// <summary>
	/// dictionary which can be changed from several threads, each access being under a lock
	/// </summary>
	public class ForeachSafeDictionary<TKey, TValue> {
		readonly Dictionary<TKey, TValue> dictionary = new Dictionary<TKey, TValue>();

		/// <summary>
		/// value stored under a key
		/// </summary>
		public TValue this[TKey key] {
			get {
				lock(dictionary)
					return dictionary[key];
			}
			set {
				lock(dictionary)
					dictionary[key] = value;
			}
		}

		/// <summary>
		/// removes the value stored under a key
		/// </summary>
		/// <returns>true when the key was present</returns>
		public bool Remove(TKey key) {
			lock(dictionary)
				return dictionary.Remove(key);
		}
	}
}
