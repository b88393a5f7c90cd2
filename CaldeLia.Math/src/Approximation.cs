using System;
using System.Runtime.InteropServices;

namespace CaldeLia.Math {

	/// <summary>
	/// contains approximative calculations
	/// </summary>
	public static class Approximation {

		[StructLayout(LayoutKind.Explicit)]
		struct FloatIntUnion {
			[FieldOffset(0)]
			public float f;

			[FieldOffset(0)]
			public int i;
		}

		/// <summary>
		/// fast approximative square root calculation
		/// </summary>
		/// <param name="value">value to calculate square root from</param>
		/// <returns>square root of value</returns>
		public static float SquareRootFast(this float value) {
			if(MathCore.Equals(value, 0))
				return 0;

			FloatIntUnion u;

			u.i = 0;
			u.f = value;
			u.i -= 1 << 23;
			u.i >>= 1;
			u.i += 1 << 29;

			return u.f;
		}

		/// <summary>
		/// approximative square root calculation
		/// </summary>
		/// <param name="value">value to calculate square root from</param>
		/// <returns>square root of value</returns>
		public static float SquareRoot(this float value) {
			if(MathCore.Equals(value, 0))
				return 0;

			FloatIntUnion u;

			u.i = 0;
			float xhalf = 0.5f * value;
			u.f = value;
			u.i = 0x5f375a86 - (u.i >> 1);
			u.f = u.f * (1.5f - xhalf * u.f * u.f);
			return u.f * value;
		}

	}
}
