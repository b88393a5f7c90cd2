/*
 * Adds a Transpose extension for Matrix4x4f that builds a new matrix from all sixteen entries of
 * the input and leaves the input unchanged.
 */
using CaldeLia.Math.Data;

namespace CaldeLia.Math {
	public static class Matrix4x4Operations {

		public static Matrix4x4f Transpose(this Matrix4x4f matrix) {
			return new Matrix4x4f(
				matrix[0, 0], matrix[0, 1], matrix[0, 2], matrix[0, 3],
				matrix[1, 0], matrix[1, 1], matrix[1, 2], matrix[1, 3],
				matrix[2, 0], matrix[2, 1], matrix[2, 2], matrix[2, 3],
				matrix[3, 0], matrix[3, 1], matrix[3, 2], matrix[3, 3]);
		}

	}
}
