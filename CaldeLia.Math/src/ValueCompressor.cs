
namespace CaldeLia.Math {
	public static class ValueCompressor {

		/// <summary>
		/// compresses two integers into an integer with the first integer taking 16 bits
		/// </summary>
		public static int Compress2IntToInt(int first, int second) {
			return (first << 16) | (second & 0xFFFF);
		}

		/// <summary>
		/// extracts two integers from an integer
		/// </summary>
		public static void Extract2IntFromInt(int compressed, out int first, out int second) {
			first = compressed >> 16;
			second = compressed & 0xFFFF;
		}

		/// <summary>
		/// extracts the first integer from a compressed integer
		/// </summary>
		public static int ExtractFirstIntFromInt2(int compressed) {
			return compressed >> 16;
		}

		/// <summary>
		/// extracts the second integer from a compressed integer
		/// </summary>
		public static int ExtractSecondIntFromInt2(int compressed) {
			return compressed & 0xFFFF;
		}

	}
}
