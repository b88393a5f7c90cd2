using System;
using System.Globalization;

namespace CaldeLia.Math.Data {

  /// <summary>
  /// immutable 2-dimensional vector
  /// </summary>
  public class Vector2f {
    public Vector2f(float x, float y) {
      X=x;
      Y=y;
    }

    public float X { get; }

    public float Y { get; }

    /// <summary>
    /// square of the vector's length
    /// </summary>
    public float MagnitudeSquare => X*X+Y*Y;

    public static Vector2f operator +(Vector2f lhs, Vector2f rhs) {
      return new Vector2f(lhs.X+rhs.X,lhs.Y+rhs.Y);
    }

    public static Vector2f operator -(Vector2f lhs, Vector2f rhs) {
      return new Vector2f(lhs.X-rhs.X,lhs.Y-rhs.Y);
    }

    public static Vector2f operator *(Vector2f lhs, float rhs) {
      return new Vector2f(lhs.X*rhs,lhs.Y*rhs);
    }

    public static float Dot(Vector2f lhs, Vector2f rhs) {
      return lhs.X*rhs.X+lhs.Y*rhs.Y;
    }

    /// <summary>
    /// vector whose length is the magnitude of the scalar cross product lhs.X*rhs.Y - lhs.Y*rhs.X
    /// </summary>
    public static Vector2f Cross(Vector2f lhs, Vector2f rhs) {
      return new Vector2f(0,lhs.X*rhs.Y-lhs.Y*rhs.X);
    }

    /// <summary>
    /// angle between two vectors in radians (0..pi), 0 when either vector is zero
    /// </summary>
    public static float Angle(Vector2f lhs, Vector2f rhs) {
      return Vector3f.Angle(Dot(lhs,rhs),lhs.MagnitudeSquare*rhs.MagnitudeSquare);
    }

    public static bool operator ==(Vector2f lhs, Vector2f rhs) {
      return ReferenceEquals(lhs,rhs) || (!ReferenceEquals(lhs,null) && lhs.Equals(rhs));
    }

    public static bool operator !=(Vector2f lhs, Vector2f rhs) {
      return !(lhs==rhs);
    }

    public override bool Equals(object obj) {
      return obj is Vector2f other && X==other.X && Y==other.Y;
    }

    public override int GetHashCode() {
      return HashCode.Combine(X,Y);
    }

    public override string ToString() {
      return string.Format(CultureInfo.InvariantCulture,"{0}, {1}",X,Y);
    }
  }
}
