namespace CaldeLia.Math.Data {

  /// <summary>
  /// 4x4 matrix stored column-major as <see cref="Matrix4x4fCalculator"/> expects
  /// </summary>
  public class Matrix4x4f {
    readonly float[] values=new float[16];

    /// <summary>
    /// The first digit of each parameter is the column and the second is the row, as in
    /// <see cref="Matrix4x4fCalculator.SetMatrixData"/>.
    /// </summary>
    public Matrix4x4f(float m00, float m10, float m20, float m30, float m01, float m11, float m21, float m31, float m02, float m12, float m22, float m32, float m03, float m13, float m23, float m33) {
      Matrix4x4fCalculator.SetMatrixData(m00,m10,m20,m30,m01,m11,m21,m31,m02,m12,m22,m32,m03,m13,m23,m33,values,0);
    }

    /// <summary>
    /// the 16 entries, column by column
    /// </summary>
    public float[] Values => values;

    public float this[int column, int row] => values[column*4+row];
  }
}
