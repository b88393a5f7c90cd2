    using CaldeLia.Math.Data;

namespace CaldeLia.Math.Geometry {

    /// <summary>
    /// mathematical plane
    /// </summary>
    public class Plane {
        readonly Vector3f normal;
        readonly float distance;

        /// <summary>
        /// creates a plane
        /// </summary>
        public Plane(Vector3f normal, float distance) {
            this.normal = normal;
            this.distance = distance;
        }

        /// <summary>
        /// normal of this plane
        /// </summary>
        public Vector3f Normal => normal;

        /// <summary>
        /// distance of the plane's center from center of coordinate space
        /// </summary>
        public float Distance => distance;

        /// <summary>
        /// calculates the distance of a point to a plane
        /// </summary>
        public static float DistanceToPlane(Vector3f location, Plane plane) {
            return Vector3f.Dot(plane.normal, location) + plane.distance;
        }
    }
}
