/*
 * Tests whether a 2D point lies inside a rectangle, edges included.
 */
using CaldeLia.Math.Data;
namespace CaldeLia.Math {

	public static class Collision {

		public static bool AreColliding(Rectangle lhs, Vector2f rhs) {
			return rhs.X >= lhs.Left && rhs.X <= lhs.Right && rhs.Y >= lhs.Top && rhs.Y <= lhs.Bottom;
		}

	}
}
