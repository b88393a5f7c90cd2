/*
 * Immutable integer pair with value equality: Equals, == and != compare X and Y, and GetHashCode
 * combines both, so equal positions count once in hash sets such as HexLogic's neighbour search.
 */
using System;

namespace CaldeLia.Math {

	/// <summary>
	/// 2-dimensional vector of integers
	/// </summary>
	public readonly struct Vector2i : IEquatable<Vector2i> {

		public Vector2i(int x, int y) {
			X = x;
			Y = y;
		}

		public int X { get; }

		public int Y { get; }

		public bool Equals(Vector2i other) {
			return X == other.X && Y == other.Y;
		}

		public override bool Equals(object obj) {
			return obj is Vector2i other && Equals(other);
		}

		public override int GetHashCode() {
			return HashCode.Combine(X, Y);
		}

		public static bool operator ==(Vector2i lhs, Vector2i rhs) {
			return lhs.Equals(rhs);
		}

		public static bool operator !=(Vector2i lhs, Vector2i rhs) {
			return !lhs.Equals(rhs);
		}

		public override string ToString() {
			return $"{X}, {Y}";
		}
	}
}
