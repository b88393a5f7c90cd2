using System;

namespace CaldeLia.Core.Random.RNG {

	/// <summary>
	/// xorshift64 pseudo random number generator
	/// </summary>
	public class XORShift64 : System.Random {
		const double ToUnit = 1.0 / (1UL << 53);

		ulong state;

		/// <summary>
		/// generator shared by callers which don't bring their own
		/// </summary>
		public static XORShift64 Instance { get; } = new XORShift64((ulong)DateTime.UtcNow.Ticks);

		/// <summary>
		/// creates a generator with a seed
		/// </summary>
		/// <param name="seed">seed, 0 is replaced by a fixed non-zero value</param>
		public XORShift64(ulong seed) {
			state = seed == 0 ? 0x9E3779B97F4A7C15UL : seed;
		}

		/// <summary>
		/// random number in [0,max) of the shared generator
		/// </summary>
		public static int NextInt(int max) {
			return Instance.Next(max);
		}

		/// <summary>
		/// random number in [0,1) of the shared generator
		/// </summary>
		public static float NextFloat() {
			return (float)Instance.NextDouble();
		}

		ulong NextULong() {
			state ^= state << 13;
			state ^= state >> 7;
			state ^= state << 17;
			return state;
		}

		/// <summary>
		/// number in [0,1) that every other member of System.Random is drawn from
		/// </summary>
		protected override double Sample() {
			return (NextULong() >> 11) * ToUnit;
		}
	}
}
