using CaldeLia.Math.Data;

namespace CaldeLia.Math {

	/// <summary>
	/// 3-dimensional plane
	/// </summary>
	public class Plane3 {
		readonly Vector3f origin;
		readonly Vector3f normal;

		/// <summary>
		/// creates a new 3-dimensional plane
		/// </summary>
		public Plane3(Vector3f origin, Vector3f normal) {
			this.origin = origin;
			this.normal = normal;
		}

		/// <summary>
		/// origin of the plane
		/// </summary>
		/// <remarks>this vector only designates one point on the plane</remarks>
		public Vector3f Origin {
			get {
				return origin;
			}
		}

		/// <summary>
		/// axis orthogonal to plane
		/// </summary>
		public Vector3f Normal {
			get {
				return normal;
			}
		}

		/// <summary>
		/// distance of plane from origin
		/// </summary>
		public float D {
			get {
				return Vector3f.Dot(normal, origin);
			}
		}

		/// <summary>
		/// determines the distance of a location from the plane
		/// </summary>
		/// <param name="location">location</param>
		/// <returns>shortest distance from plane to location</returns>
		public float Distance(Vector3f location) {
			return Vector3f.Dot(Normal, location-origin);
		}
	}
}
