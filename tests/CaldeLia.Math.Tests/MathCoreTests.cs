/*
 * Unit tests that fix the expected results of the scalar, bit, sigmoid, plane, angle and
 * int-packing helpers by comparing each call on fixed inputs with a hand-computed value. Float
 * results go through Near.Equal with a tolerance, and results that are exact integers or exactly
 * representable use Assert.Equal. The tests share no state and can run in any order.
 */
using System;
using CaldeLia.Math.Data;
using Xunit;

namespace CaldeLia.Math.Tests {

	public class MathCoreTests {

		[Fact]
		public void ScalarHelpers() {
			Assert.Equal(1, MathCore.Clamp(5, -1, 1));
			Assert.Equal(-1f, MathCore.Clamp(-5f, -1f, 1f));
			Assert.Equal(7, MathCore.Max(3, 7, -2));
			Assert.Equal(-2f, MathCore.Min(3f, 7f, -2f));
			Near.Equal(2f, MathCore.Average(1f, 2f, 3f));
			Assert.Equal(-1f, (-0.5f).Sign());
			// Values whose magnitude is below the limit are expected to collapse to zero: -0.05
			// lies inside 0.1 and gives 0, while -0.5 passes through unchanged.
			Assert.Equal(0f, MathCore.Threshold(-0.05f, 0.1f));
			Assert.Equal(-0.5f, MathCore.Threshold(-0.5f, 0.1f));
			// The result is a (min, max) tuple whatever order the arguments come in.
			Assert.Equal(Tuple.Create(-4f, 9f), MathCore.Extremes(3f, -4f, 9f));
			// Unlike C#'s %, where -1 % 3 is -1, the result stays non-negative: -1 mod 3 gives 2,
			// and -1.5 mod 2 gives 0.5.
			Assert.Equal(2, MathCore.AbsoluteModulo(-1, 3));
			Near.Equal(0.5f, MathCore.AbsoluteModulo(-1.5f, 2f));
			// Both components lie within 0.1 of an integer and take that integer (1.9 to 2, 1.05
			// to 1), and z is dropped from the two-component result.
			Assert.Equal(new Vector2i(2, 1), MathCore.ToIntVector(new Vector3f(1.9f, 1.05f, 7), 0.1f));
		}

		/// <summary>
		/// The halfway case 1.5 goes up to 2, and negatives go to the nearer integer: -1.2 to -1
		/// and -1.7 to -2.
		/// </summary>
		[Theory]
		[InlineData(1.4f, 1f)]
		[InlineData(1.5f, 2f)]
		[InlineData(-1.2f, -1f)]
		[InlineData(-1.7f, -2f)]
		public void RoundGoesToTheNearestInteger(float value, float expected) {
			Near.Equal(expected, MathCore.Round(value));
		}

		[Fact]
		public void BitHelpers() {
			// A left rotate moves bits that leave the top back in at the bottom, so 0xC0000000 by
			// one gives 0x80000001.
			Assert.Equal(0x80000001u, MathCore.ROL(0xC0000000u, 1));
			Assert.Equal(0x0000_0000_0000_0003L, MathCore.ROL(unchecked((long)0xC000_0000_0000_0000UL), 2));
			// Rotating a 64-bit value by 64 must leave it unchanged.
			Assert.Equal(0x1234_5678_9ABC_DEF0L, MathCore.ROL(0x1234_5678_9ABC_DEF0L, 64));
			// Rotating 3 right by one carries the low bit to the top, giving 0x8000000000000001.
			Assert.Equal(unchecked((long)0x8000_0000_0000_0001UL), MathCore.ROR(3L, 1));
			// Offset and count act in bytes here: 0x12345678 with one byte skipped and two taken
			// gives 0x3456, and in 0x1200000000, skipping four bytes and taking one gives 0x12.
			Assert.Equal(0x3456u, MathCore.GetBitField(0x12345678u, 1, 2));
			Assert.Equal(0x12ul, MathCore.GetBitField(0x12_0000_0000ul, 4, 1));
			// -1 has all 32 bits set in two's complement, and 0b10101 has three set bits.
			Assert.Equal(32, MathCore.NumberOfSetBits(-1));
			Assert.Equal(3, MathCore.NumberOfSetBits(0b10101));
		}

		[Fact]
		public void Sigmoid() {
			// With base e the result matches the logistic 1 / (1 + e^-x), which is 0.5 at zero.
			Near.Equal(0.5f, MathCore.Sigmoid(0, MathF.E));
			Near.Equal(1 / (1 + MathF.Exp(-2)), MathCore.Sigmoid(2, MathF.E));
			// the centred form keeps 0.5 at the centre and stays within 0..1
			Near.Equal(0.25f, MathCore.Sigmoid(0, 2, 0.25f));
			// At inputs of 50 and -50 the result must come within 0.01 of 1 and of 0.
			Assert.InRange(MathCore.Sigmoid(50, 2, 0.25f), 0.99f, 1f);
			Assert.InRange(MathCore.Sigmoid(-50, 2, 0.25f), 0f, 0.01f);
		}

		/// <summary>
		/// The plane chosen is the one perpendicular to the component of largest magnitude, with
		/// its sign ignored: a z of -0.9 gives XY, a y of 0.9 gives XZ and an x of -0.9 gives YZ.
		/// </summary>
		[Theory]
		[InlineData(0.1f, 0.2f, -0.9f, OrthogonalPlane.XY)]
		[InlineData(0.1f, 0.9f, 0.2f, OrthogonalPlane.XZ)]
		[InlineData(-0.9f, 0.2f, 0.1f, OrthogonalPlane.YZ)]
		public void GetPlaneFindsTheMostAlignedPlane(float x, float y, float z, OrthogonalPlane expected) {
			Assert.Equal(expected, MathCore.GetPlane(new Vector3f(x, y, z)));
		}

		[Fact]
		public void AnglesStayWithinOneTurn() {
			// Angles are kept in 0..2pi, so -90 degrees is stored as 1.5pi and reads back as about
			// 270 degrees.
			Angle angle = Angle.FromDegrees(-90);
			Near.Equal(1.5f * MathCore.PI, angle.Radians);
			Near.Equal(270, angle.Degrees, 1e-2f);
			// Anything past a full turn wraps, so 2pi + 0.5 is stored as 0.5.
			Near.Equal(0.5f, Angle.FromRadians(MathCore.TwoTimesPI + 0.5f).Radians);
			// the difference takes the short way round
			Near.Equal(-0.2f, Angle.FromRadians(0.1f).Difference(MathCore.TwoTimesPI - 0.1f));
			// Going from 2pi - 0.1 to 0.1 the short way is +0.2, the mirror of the -0.2 above.
			Near.Equal(0.2f, Angle.FromRadians(MathCore.TwoTimesPI - 0.1f).Difference(Angle.FromRadians(0.1f)));
		}

		[Fact]
		public void AxisAngleDifferenceAndEquality() {
			// Subtraction works per component on the axis and the angle: (1,2,3,1.5) minus
			// (1,1,1,0.5) gives (0,1,2,1).
			AxisAngle difference = new AxisAngle(1, 2, 3, 1.5f) - new AxisAngle(1, 1, 1, 0.5f);
			Assert.Equal(new AxisAngle(0, 1, 2, 1), difference);
			// Equality needs both the angle and the axis to match, so changing either one breaks
			// it.
			Assert.NotEqual(new AxisAngle(0, 1, 2, 1.1f), difference);
			Assert.NotEqual(new AxisAngle(0, 0, 1, 1), difference);
			// no rotation is the same whatever the axis, and 2pi is no rotation
			Assert.Equal(new AxisAngle(1, 0, 0, 0), new AxisAngle(0, 1, 0, MathCore.TwoTimesPI));
			// With a nonzero angle, the same axis with a different angle is not equal.
			Assert.NotEqual(new AxisAngle(1, 0, 0, 0), new AxisAngle(1, 0, 0, 1));
		}

		[Fact]
		public void Constants() {
			Assert.Equal(System.Math.PI, CaldeLia.Math.Constants.PI);
			// OneThird times three must match 1 to 12 decimal places, which holds only at double
			// precision.
			Assert.Equal(1.0, CaldeLia.Math.Constants.OneThird * 3, 12);
			Assert.Equal(2 * CaldeLia.Math.Constants.OneThird, CaldeLia.Math.Constants.TwoThirds, 12);
		}

		[Theory]
		[InlineData(2f)]
		[InlineData(0.01f)]
		[InlineData(10000f)]
		public void ApproximateSquareRoots(float value) {
			float root = MathF.Sqrt(value);
			// The plain square root must land within 1% of MathF.Sqrt and the fast one within 7%,
			// for small, moderate and large inputs alike.
			Near.Equal(root, value.SquareRoot(), root * 0.01f);
			Near.Equal(root, value.SquareRootFast(), root * 0.07f);
		}

		[Fact]
		public void SquareRootOfZeroIsZero() {
			// Zero must give exactly 0, not just a value near it.
			Assert.Equal(0f, 0f.SquareRoot());
			Assert.Equal(0f, 0f.SquareRootFast());
		}

		[Theory]
		[InlineData(3, 5)]
		[InlineData(-2, 0xFFFF)]
		public void CompressesTwoInts(int first, int second) {
			// The two ints are packed into one and read back both together and one at a time; -2
			// checks a negative first value and 0xFFFF a wide second value.
			int compressed = ValueCompressor.Compress2IntToInt(first, second);
			ValueCompressor.Extract2IntFromInt(compressed, out int a, out int b);
			Assert.Equal((first, second), (a, b));
			Assert.Equal(first, ValueCompressor.ExtractFirstIntFromInt2(compressed));
			Assert.Equal(second, ValueCompressor.ExtractSecondIntFromInt2(compressed));
		}
	}
}
