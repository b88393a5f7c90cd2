/*
 * Assertion helpers that accept a float or a vector within a tolerance, for results where exact
 * float equality would fail.
 */
using CaldeLia.Math.Data;
using Xunit;

namespace CaldeLia.Math.Tests {

	static class Near {
		public static void Equal(float expected, float actual, float tolerance = 1e-4f) {
			// Passes when actual lies in the closed range expected ± tolerance.
			Assert.InRange(actual, expected - tolerance, expected + tolerance);
		}

		public static void Equal(Vector3f expected, Vector3f actual) {
			Assert.NotNull(actual);
			// A squared length below 1e-8 means the points are less than 1e-4 apart, with no
			// square root taken.
			Assert.True((expected - actual).MagnitudeSquare < 1e-8f, $"expected ({expected}), got ({actual})");
		}
	}
}
