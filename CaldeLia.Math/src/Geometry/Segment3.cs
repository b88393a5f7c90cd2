using CaldeLia.Math.Data;

namespace CaldeLia.Math.Geometry {

    /// <summary>
    /// a line segment
    /// </summary>
    public class Segment3 {
        readonly Vector3f origin;
        readonly Vector3f target;

        /// <summary>
        /// creates a segment
        /// </summary>
        public Segment3(Vector3f origin, Vector3f target) {
            this.origin = origin;
            this.target = target;
        }

        /// <summary>
        /// starting point
        /// </summary>
        public Vector3f Origin => origin;

        /// <summary>
        /// End point
        /// </summary>
        public Vector3f Target => target;
    }
}
