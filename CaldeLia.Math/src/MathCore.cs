using System;
using System.Collections.Generic;
using CaldeLia.Core.ComponentModel;
using CaldeLia.Math.Data;
using CaldeLia.Math.Geometry;
using Vector3f = CaldeLia.Math.Data.Vector3f;

namespace CaldeLia.Math {
	/// <summary>
	/// contains certain constants
	/// </summary>
	public static class MathCore {

		readonly static uint[] fieldsizes = new uint[] { 0, 0xFF, 0xFFFF, 0xFFFFFF, 0xFFFFFFFF };
		public const float SquareRootOf2 = 1.4142135f;
		/// <summary>
		/// ratio of circle's circumference to its diameter
		/// </summary>
		public const float PI = 3.1415927f;

		/// <summary>
		/// two times pi
		/// </summary>
		public const float TwoTimesPI = 6.2831855f;

		/// <summary>
		/// small epsilon
		/// </summary>
		public const float SmallEpsilon = 1E-3f;

		/// <summary>
		/// epsilon for high precision calculations
		/// </summary>
		public const float EpsilonHigh = 1-1E-4f;

		public const float OneMinusEpsilonHigh = 1E-4f;

		/// <summary>
		/// tolerant epsilon for precise calculations
		/// </summary>
		public const float EpsilonTolerant = 1-1E-3f;

		public const float OneMinusEpsilonTolerant = 0.001f;

		/// <summary>
		/// sloppy epsilon for imprecise calculations
		/// </summary>
		public const float EpsilonSloppy = 1-1E-2f;

		public const float OneMinusEpsilonSloppy = 0.01f;

		/// <summary>
		/// square root of 0.5
		/// </summary>
		public const float SquareRootOfPoint5 = 0.70710677f;

		/// <summary>
		/// multiplier to convert degrees to radians
		/// </summary>
		public const float DegToRad = 0.017453292f;

		/// <summary>
		/// multiplier to convert radians to degree
		/// </summary>
		public const float RadToDeg = 57.295776f;

		/// <summary>
		/// square root of double value
		/// </summary>
		/// <param name="value">value to calculate square root from</param>
		/// <returns>square root of value</returns>
		public static double SQRT(double value) {
			return System.Math.Sqrt(value);
		}

		/// <summary>
		/// square root of float value
		/// </summary>
		/// <param name="value">value to calculate square root from</param>
		/// <returns>square root of value</returns>
		public static float SQRT(float value) {
			return (float)System.Math.Sqrt(value);
		}

		/// <summary>
		/// sine of double value
		/// </summary>
		/// <param name="value">angle in radians</param>
		/// <returns>sine value</returns>
		public static double SIN(double value) {
			return System.Math.Sin(value);
		}

		/// <summary>
		/// sine of float value
		/// </summary>
		/// <param name="value">angle in radians</param>
		/// <returns>sine value</returns>
		public static float Sin(float value) {
			return (float)System.Math.Sin(value);
		}

		/// <summary>
		/// cosine of double value
		/// </summary>
		/// <param name="value">angle in radians</param>
		/// <returns>cosine value</returns>
		public static double COS(double value) {
			return System.Math.Cos(value);
		}

		/// <summary>
		/// cosine of float value
		/// </summary>
		/// <param name="value">angle in radians</param>
		/// <returns>cosine value</returns>
		public static float Cos(float value) {
			return (float)System.Math.Cos(value);
		}

		/// <summary>
		/// arc cosine of double value
		/// </summary>
		/// <param name="value">angle in radians</param>
		/// <returns>cosine value</returns>
		public static double ACOS(double value) {
			return System.Math.Acos(value);
		}

		/// <summary>
		/// arc sine of double value
		/// </summary>
		/// <param name="value">angle in radians</param>
		/// <returns>sine value</returns>
		public static double ASIN(double value) {
			return System.Math.Asin(value);
		}

		/// <summary>
		/// absolute value
		/// </summary>
		/// <param name="value">value to calculate absolute value of</param>
		/// <returns>absolute value of value</returns>
		public static float Absolute(float value) {
			return value < 0 ? -value : value;
		}

		/// <summary>
		/// absolute value
		/// </summary>
		/// <param name="value">value to calculate absolute value of</param>
		/// <returns>absolute value of value</returns>
		public static int Absolute(int value) {
			return value < 0 ? -value : value;
		}

		public static double ABS(double value) {
			return System.Math.Abs(value);
		}

		/// <summary>
		/// sign of number
		/// </summary>
		public static double Sign(double value) {
			return value < 0 ? -1 : 1;
		}

		/// <summary>
		/// sign of number
		/// </summary>
		public static float Sign(this float value) {
			return value < 0 ? -1 : 1;
		}

		/// <summary>
		/// finds maximum among argument values
		/// </summary>
		/// <param name="values">list of values</param>
		/// <returns>the maximum value</returns>
		public static float Max(params float[] values) {
			float maximum = float.MinValue;
			foreach(float value in values) {
				if(value > maximum)
					maximum = value;
			}
			return maximum;
		}

		/// <summary>
		/// finds maximum among argument values
		/// </summary>
		/// <param name="values">list of values</param>
		/// <returns>the maximum value</returns>
		public static int Max(params int[] values) {
			int maximum = int.MinValue;
			foreach(int value in values) {
				if(value > maximum)
					maximum = value;
			}
			return maximum;
		}

		/// <summary>
		/// finds minimum among argument values
		/// </summary>
		/// <param name="values">list of values</param>
		/// <returns>the minimum value</returns>
		public static int Min(params int[] values) {
			int minimum = int.MaxValue;
			foreach(int value in values) {
				if(value < minimum)
					minimum = value;
			}
			return minimum;
		}

		/// <summary>
		/// finds minimum among argument values
		/// </summary>
		/// <param name="values">list of values</param>
		/// <returns>the minimum value</returns>
		public static float Min(params float[] values) {
			float minimum = float.MaxValue;
			foreach(float value in values) {
				if(value < minimum)
					minimum = value;
			}
			return minimum;
		}

		public static Vector2i ToIntVector(Vector3f vector, float epsilon=0) {
			return new Vector2i((int)(vector.X + epsilon), (int)(vector.Y+epsilon));
		}

		/// <summary>
		/// clamps a value within a boundary
		/// </summary>
		/// <param name="value">value to be clamped</param>
		/// <param name="min">minimum value</param>
		/// <param name="max">maximum value</param>
		/// <returns>minimum when value is lower than min, maximum when value is higher than max, value when value is greater or equals min and smaller or equals max</returns>
		public static float Clamp(float value, float min, float max) {
			if(value < min)
				return min;
			if(value > max)
				return max;
			return value;
		}

		/// <summary>
		/// clamps a value within a boundary
		/// </summary>
		/// <param name="value">value to be clamped</param>
		/// <param name="min">minimum value</param>
		/// <param name="max">maximum value</param>
		/// <returns>minimum when value is lower than min, maximum when value is higher than max, value when value is greater or equals min and smaller or equals max</returns>
		public static int Clamp(int value, int min, int max) {
			if(value < min)
				return min;
			if(value > max)
				return max;
			return value;
		}

		/// <summary>
		/// determines if lhs and rhs are similar
		/// </summary>
		/// <param name="lhs">left hand side</param>
		/// <param name="rhs">right hand side</param>
		/// <returns>true when lhs and rhs are similar</returns>
		public static bool Equals(double lhs, double rhs) {
			return ABS(rhs - lhs) < OneMinusEpsilonHigh;
		}

		/// <summary>
		/// determines if lhs and rhs are similar
		/// </summary>
		/// <param name="lhs">left hand side</param>
		/// <param name="rhs">right hand side</param>
		/// <returns>true when lhs and rhs are similar</returns>
		public static bool Equals(float lhs, float rhs) {
			return ABS(rhs - lhs) < OneMinusEpsilonHigh;
		}

		/// <summary>
		/// determines if lhs and rhs are similar within an epsilon
		/// </summary>
		/// <param name="lhs">left hand side</param>
		/// <param name="rhs">right hand side</param>
		/// <returns>true when lhs and rhs are similar</returns>
		public static bool Equals(float lhs, float rhs, float epsilon) {
			return ABS(rhs - lhs) < epsilon;
		}

		/// <summary>
		/// does a bit rotation to the left
		/// </summary>
		/// <param name="value">value to be rotated</param>
		/// <param name="steps">number of rotation steps</param>
		/// <returns>rotated value</returns>
		public static uint ROL(uint value, int steps) {
			return (value << steps) | (value >> (32 - steps));
		}

		/// <summary>
		/// does a bit rotation to the left
		/// </summary>
		/// <param name="value">value to be rotated</param>
		/// <param name="steps">number of rotation steps</param>
		/// <returns>rotated value</returns>
		public static long ROL(long value, int steps) {
			long highbit = 0;
			for(int i=0; i<steps; ++i) {
				highbit >>= 1;
				highbit |= long.MinValue;
			}
			return (value << (steps & 63)) | ((value & highbit) >>> (64 - steps & 63));
		}

		/// <summary>
		/// does a bit rotation to the right
		/// </summary>
		/// <param name="value">value to be rotated</param>
		/// <param name="steps">number of rotation steps</param>
		/// <returns>rotated value</returns>
		public static long ROR(long value, int steps) {
			long lowbit = 0;
			for(int i = 0; i < steps; ++i) {
				lowbit <<= 1;
				lowbit |= 1;
			}
			return (value >>> (steps & 63)) | ((value & lowbit) << (64 - steps & 63));
		}

		/// <summary>
		/// calculates the average of given values
		/// </summary>
		/// <param name="values">values to average</param>
		/// <returns>average</returns>
		public static float Average(params float[] values) {
			float divider = 1.0f / values.Length;
			float total = 0;
			foreach(float value in values)
				total += value * divider;
			return total;
		}

		/// <summary>
		/// round to nearest integer
		/// </summary>
		/// <param name="value">value to round to nearest integer</param>
		/// <returns>nearest integer value</returns>
		public static float Round(float value) {
			float fraction = AbsoluteModulo(value, 1);
			if(fraction < 0.5f)
				return value - fraction;
			return value + (1 - fraction);
		}

		/// <summary>
		/// determines whether left is greater or equals than right
		/// </summary>
		/// <param name="lhs">left hand side</param>
		/// <param name="rhs">right hand side</param>
		public static bool GreaterThanOrEquals(float lhs, float rhs) {
			return lhs >= rhs - OneMinusEpsilonHigh;
		}

		/// <summary>
		/// determines the plane most aligned to a given normal
		/// </summary>
		/// <param name="normal">normal</param>
		/// <returns>most aligned plane</returns>
		public static OrthogonalPlane GetPlane(Vector3f normal) {
			float alignX = Absolute(normal.X);
			float alignY = Absolute(normal.Y);
			float alignZ = Absolute(normal.Z);

			if(GreaterThanOrEquals(alignZ, alignX) && GreaterThanOrEquals(alignZ, alignY))
				return OrthogonalPlane.XY;

			if(GreaterThanOrEquals(alignY, alignX))
				return OrthogonalPlane.XZ;

			return OrthogonalPlane.YZ;
		}

		/// <summary>
		/// applies a threshold
		/// </summary>
		/// <param name="value">value to apply threshold to</param>
		/// <param name="threshold">threshold to apply</param>
		/// <returns>0 when absolute value is smaller than threshold, value otherwise</returns>
		public static float Threshold(float value, float threshold) {
			return Absolute(value) < threshold ? 0 : value;
		}

		/// <summary>
		/// finds minimum and maximum of a set of values
		/// </summary>
		/// <param name="values">values</param>
		/// <returns>minimum and maximum of the set</returns>
		public static Tuple<float, float> Extremes(params float[] values) {
			return Extremes(values, f=>f);
		}

		/// <summary>
		/// finds minimum and maximum of a set of values
		/// </summary>
		/// <returns>minimum and maximum of the set</returns>
		public static Tuple<float, float> Extremes<T>(IEnumerable<T> enumerable, System.Func<T, float> valuegetter) {
			float min = float.MaxValue;
			float max = float.MinValue;

			foreach(T entry in enumerable) {
				float value = valuegetter(entry);
				if(value < min)
					min = value;
				if(value > max)
					max = value;
			}

			return new Tuple<float, float>(min, max);
		}

		public static float Fraction(float value) {
			return value - (int)value;
		}

		/// <summary>
		/// returns the value of a byte field
		/// </summary>
		public static uint GetBitField(uint data, int field, int size) {
			return (data >> (field << 3)) & fieldsizes[size];
		}

		/// <summary>
		/// returns the value of a byte field
		/// </summary>
		public static ulong GetBitField(ulong data, int field, int size) {
			return (data >> (field << 3)) & fieldsizes[size];
		}

		public static int NumberOfSetBits(int value) {
			value -= (value >> 1) & 0x55555555;
			value = (value & 0x33333333) + ((value >> 2) & 0x33333333);
			value = ((value + (value >> 4) & 0xF0F0F0F) * 0x1010101) >> 24;
			return value;
		}

		/// <summary>
		/// determines the absolute value of a modulo calculation allowing for negative values
		/// </summary>
		public static int AbsoluteModulo(int value, int mod) {
			value %= mod;
			if(value < 0)
				value += mod;
			return value;
		}

		/// <summary>
		/// determines the absolute value of a modulo calculation allowing for negative values
		/// </summary>
		public static float AbsoluteModulo(float value, float mod) {
			value %= mod;
			if(value < 0)
				value += mod;
			return value;
		}

		public static float Sigmoid(float value, float @base) {
			return 1 / (1 + (float)System.Math.Pow(@base, -value));
		}

		public static float Sigmoid(float value, float @base, float center) {
			float result = MathCore.Sigmoid(value, @base);
			if(result >= 0.5)
				return center + (result - 0.5f) * 2 * (1-center);
			return result * 2 * center;
		}
	}
}
