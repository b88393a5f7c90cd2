using System;
using CaldeLia.Math.Data;


   

namespace CaldeLia.Math.Geometry {

    /// <summary>
    /// two dimensional triangle
    /// </summary>
    public class Triangle2 {
        private readonly Vector2f a;
        private readonly Vector2f b;
        private readonly Vector2f c;

        /// <summary>
        /// creates a new instance of Triangle
        /// </summary>
        public Triangle2(Vector2f a, Vector2f b, Vector2f c) {
            this.a = a;
            this.b = b;
            this.c = c;
        }

        /// <summary>
        /// First vertex of the triangle
        /// </summary>
        public Vector2f A => a;

        /// <summary>
        /// Second vertex of the triangle
        /// </summary>
        public Vector2f B => b;

        /// <summary>
        /// Third vertex of the triangle
        /// </summary>
        public Vector2f C => c;

        /// <summary>
        /// Determines whether the triangle is enclosing a certain point
        /// </summary>
        public bool Encloses(Vector2f vector) {
            Vector2f ap = vector - A;
            Vector2f bp = vector - B;
            Vector2f cp = vector - C;

            float angle = Vector2f.Angle(ap, bp) + Vector2f.Angle(bp, cp) + Vector2f.Angle(cp, ap);

            return angle > 6.282557f;
        }
    }
}
