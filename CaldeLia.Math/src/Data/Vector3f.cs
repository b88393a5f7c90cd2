using System;
using System.Globalization;

namespace CaldeLia.Math.Data {

  /// <summary>
  /// immutable 3-dimensional vector
  /// </summary>
  public class Vector3f {
    public Vector3f(float x, float y, float z) {
      X=x;
      Y=y;
      Z=z;
    }

    public static Vector3f Zero { get; } = new Vector3f(0,0,0);

    public float X { get; }

    public float Y { get; }

    public float Z { get; }

    /// <summary>
    /// square of the vector's length
    /// </summary>
    public float MagnitudeSquare => X*X+Y*Y+Z*Z;

    /// <summary>
    /// vector of the same direction with length 1
    /// </summary>
    public Vector3f Normalize() {
      return this*(1/MathCore.SQRT(MagnitudeSquare));
    }

    public static Vector3f operator +(Vector3f lhs, Vector3f rhs) {
      return new Vector3f(lhs.X+rhs.X,lhs.Y+rhs.Y,lhs.Z+rhs.Z);
    }

    public static Vector3f operator -(Vector3f lhs, Vector3f rhs) {
      return new Vector3f(lhs.X-rhs.X,lhs.Y-rhs.Y,lhs.Z-rhs.Z);
    }

    public static Vector3f operator *(Vector3f lhs, float rhs) {
      return new Vector3f(lhs.X*rhs,lhs.Y*rhs,lhs.Z*rhs);
    }

    public static float Dot(Vector3f lhs, Vector3f rhs) {
      return lhs.X*rhs.X+lhs.Y*rhs.Y+lhs.Z*rhs.Z;
    }

    public static Vector3f Cross(Vector3f lhs, Vector3f rhs) {
      return new Vector3f(lhs.Y*rhs.Z-lhs.Z*rhs.Y,lhs.Z*rhs.X-lhs.X*rhs.Z,lhs.X*rhs.Y-lhs.Y*rhs.X);
    }

    /// <summary>
    /// angle between two vectors in radians (0..pi), 0 when either vector is zero
    /// </summary>
    public static float Angle(Vector3f lhs, Vector3f rhs) {
      return Angle(Dot(lhs,rhs),lhs.MagnitudeSquare*rhs.MagnitudeSquare);
    }

    /// <summary>
    /// angle from the dot product and the product of the squared lengths
    /// </summary>
    internal static float Angle(float dot, float magnitudesquares) {
      if(magnitudesquares==0)
        return 0;
      return (float)MathCore.ACOS(MathCore.Clamp(dot/MathCore.SQRT(magnitudesquares),-1,1));
    }

    public static bool operator ==(Vector3f lhs, Vector3f rhs) {
      return ReferenceEquals(lhs,rhs) || (!ReferenceEquals(lhs,null) && lhs.Equals(rhs));
    }

    public static bool operator !=(Vector3f lhs, Vector3f rhs) {
      return !(lhs==rhs);
    }

    public override bool Equals(object obj) {
      return obj is Vector3f other && X==other.X && Y==other.Y && Z==other.Z;
    }

    public override int GetHashCode() {
      return HashCode.Combine(X,Y,Z);
    }

    public override string ToString() {
      return string.Format(CultureInfo.InvariantCulture,"{0}, {1}, {2}",X,Y,Z);
    }
  }
}
