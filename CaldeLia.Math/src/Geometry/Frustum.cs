/*
 * Tests points, spheres and boxes against an array of planes, checking the planes in array order
 * and returning false at the first plane the shape lies behind. Each test measures with
 * Plane.DistanceToPlane, which is the dot product with the normal plus the plane's distance, so
 * the planes' normals decide which side counts as inside.
 */
using CaldeLia.Math.Data;

namespace CaldeLia.Math.Geometry {

    /// <summary>
    /// defines a pyramidal frustum
    /// </summary>
    public class Frustum {
        private readonly Plane[] planes;

        /// <summary>
        /// creates a frustum
        /// </summary>
        public Frustum(Plane[] planes) {
            this.planes = planes;
        }

        /// <summary>
        /// The planes representing this frustum
        /// </summary>
        public Plane[] Planes => planes;

        /// <summary>
        /// determines wether a point is within the frustum
        /// </summary>
        /// <param name="location"></param>
        /// <returns></returns>
        public bool PointInFrustum(Vector3f location) {
            foreach(Plane plane in planes) {
                // A point exactly on a plane gives distance 0, which is not negative, so it still
                // counts as inside.
                if(Plane.DistanceToPlane(location, plane) < 0)
                    return false;
            }
            return true;
        }

        public bool SphereInFrustum(Sphere sphere) {
            foreach(Plane plane in planes) {
                // A sphere is rejected only when its center lies farther behind the plane than its
                // radius, so a center at distance -2 with radius 3 still passes.
                if(Plane.DistanceToPlane(sphere.Location, plane) < -sphere.Radius)
                    return false;
            }
            return true;
        }

        public bool BoxInFrustum(Box box) {
            foreach(Plane plane in planes) {
                // A plane rejects the box only when none of its eight corners has a positive
                // distance to it. The test is therefore conservative: a box with at least one
                // corner in front of every plane passes.
                if(Plane.DistanceToPlane(box.LBB, plane) > 0 || Plane.DistanceToPlane(box.LBT, plane) > 0 || Plane.DistanceToPlane(box.LFB, plane) > 0 ||
                    Plane.DistanceToPlane(box.LFT, plane) > 0 || Plane.DistanceToPlane(box.RBB, plane) > 0 || Plane.DistanceToPlane(box.RBT, plane) > 0 ||
                    Plane.DistanceToPlane(box.RFB, plane) > 0 || Plane.DistanceToPlane(box.RFT, plane) > 0)
                    continue;
                return false;
            }
            return true;
        }
    }
}
