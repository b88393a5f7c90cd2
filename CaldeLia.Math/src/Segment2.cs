using CaldeLia.Math.Data;

namespace CaldeLia.Math {

	/// <summary>
	/// line segment
	/// </summary>
	public class Segment2 {
		
		/// <summary>
		/// creates a new line segment
		/// </summary>
		/// <param name="a">first point</param>
		/// <param name="b">second point</param>
		public Segment2(Vector2f a, Vector2f b) {
			A = a;
			B = b;
		}

		/// <summary>
		/// first point
		/// </summary>
		public Vector2f A {
			get;
			set;
		}

		/// <summary>
		/// second point
		/// </summary>
		public Vector2f B {
			get;
			set;
		}
	}
}
