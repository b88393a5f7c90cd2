using System;
using CaldeLia.Math.Data;

namespace CaldeLia.Math {
    /// <summary>
    /// a ray through 3d space
    /// </summary>
    public class Ray3 {
        readonly Vector3f origin;
        readonly Vector3f direction;

        /// <summary>
        /// creates a new ray
        /// </summary>
        /// <param name="origin">origin of the ray</param>
        /// <param name="direction">direction of the ray</param>
        public Ray3(Vector3f origin, Vector3f direction) {
            this.origin = origin;
            this.direction = direction;
        }

        /// <summary>
        /// the origin of the ray
        /// </summary>
        public Vector3f Origin => origin;

        /// <summary>
        /// the direction of the ray
        /// </summary>
        public Vector3f Direction => direction;

        /// <summary>
        /// creates a string representation of the ray
        /// </summary>
        /// <returns>string describing the instance</returns>
        public override string ToString() {
            return String.Format("O({0}), D({1})", origin, direction);
        }
    }
}
