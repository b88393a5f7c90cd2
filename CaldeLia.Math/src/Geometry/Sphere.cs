using CaldeLia.Math.Data;

namespace CaldeLia.Math.Geometry {
    public class Sphere {
        private readonly Vector3f location;
        private readonly float radius;

        public Sphere(Vector3f location, float radius) {
            this.location = location;
            this.radius = radius;
        }

        /// <summary>
        /// Location of the sphere's center
        /// </summary>
        public Vector3f Location => location;

        /// <summary>
        /// radius of the sphere
        /// </summary>
        public float Radius => radius;
    }
}
