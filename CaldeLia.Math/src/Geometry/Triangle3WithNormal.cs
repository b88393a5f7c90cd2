/*
 * Pairs a triangle with a face normal that is either supplied or computed as the normalized cross
 * product of B−A and C−A.
 */
using CaldeLia.Math.Data;

namespace CaldeLia.Math.Geometry {
  public class Triangle3WithNormal {
    readonly Triangle3 triangle;
    readonly Vector3f normal;

    /// <summary>
    /// The normal's direction follows the vertex order by the right-hand rule, so swapping B and C
    /// flips it.
    /// </summary>
    public Triangle3WithNormal(Triangle3 triangle) : this(triangle, Vector3f.Cross(triangle.B-triangle.A, triangle.C-triangle.A).Normalize()) {}

    public Triangle3WithNormal(Triangle3 triangle, Vector3f normal) {
      this.triangle = triangle;
      this.normal = normal;
    }

    public Triangle3 Triangle => triangle;

    public Vector3f Normal => normal;

    public override string ToString() {
      return $"{triangle.ToString()}, N({Normal})";
    }
  }
}
