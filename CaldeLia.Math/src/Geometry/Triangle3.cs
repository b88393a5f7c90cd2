using System;
using CaldeLia.Core.ComponentModel;
using CaldeLia.Math.Data;
using ICloneable = System.ICloneable;

namespace CaldeLia.Math.Geometry {

    /// <summary>
    /// three dimensional triangle
    /// </summary>
    public struct Triangle3 : ICloneable<Triangle3>, ICloneable  {
        private readonly Vector3f a;
        private readonly Vector3f b;
        private readonly Vector3f c;

        /// <summary>
        /// creates a new instance of Triangle
        /// </summary>
        public Triangle3(Vector3f a, Vector3f b, Vector3f c) {
            this.a = a;
            this.b = b;
            this.c = c;
        }

        /// <summary>
        /// First vertex of the triangle
        /// </summary>
        public Vector3f A => a;

        /// <summary>
        /// Second vertex of the triangle
        /// </summary>
        public Vector3f B => b;

        /// <summary>
        /// Third vertex of the triangle
        /// </summary>
        public Vector3f C => c;

        /// <summary>
        /// Determines whether the triangle is enclosing a certain point
        /// </summary>
        public bool Encloses(Vector3f vector) {
            Vector3f ap = vector - A;
            Vector3f bp = vector - B;
            Vector3f cp = vector - C;

            float angle = Vector3f.Angle(ap, bp) + Vector3f.Angle(bp, cp) + Vector3f.Angle(cp, ap);

            return angle > 6.282557f;
        }

        /// <summary>
        /// adds a vector to each point of the triangle
        /// </summary>
        public static Triangle3 operator +(Triangle3 lhs, Vector3f rhs) {
            return new Triangle3(lhs.a+rhs, lhs.b+rhs, lhs.c+rhs);
        }

        /// <summary>
        /// Creates a deep copy of this instance
        /// </summary>
        public Triangle3 Clone() {
            return new Triangle3(a, b, c);
        }

        /// <summary>
        /// Creates a string representation of this triangle
        /// </summary>
        public override string ToString() {
            return $"A({A}), B({B}), C({C})";
        }

        /// <summary>
        /// Indirect access to clone method for interfaces
        /// </summary>
        object ICloneable.Clone() {
            return Clone();
        }
    }
}
