namespace CaldeLia.Math.Data {

  /// <summary>
  /// 3x3 matrix stored column-major
  /// </summary>
  public class Matrix3x3f {
    readonly float[] values;

    /// <summary>
    /// The first digit of each parameter is the column and the second is the row, so the argument
    /// list reads row by row.
    /// </summary>
    public Matrix3x3f(float m00, float m10, float m20, float m01, float m11, float m21, float m02, float m12, float m22) {
      values=new[] {m00,m01,m02,m10,m11,m12,m20,m21,m22};
    }

    /// <summary>
    /// transforms the vector x, y, z at offset in place
    /// </summary>
    public void MultiplyVector(float[] vector, int offset) {
      float x=vector[offset];
      float y=vector[offset+1];
      float z=vector[offset+2];
      for(int row=0;row<3;++row)
        vector[offset+row]=x*values[row]+y*values[3+row]+z*values[6+row];
    }
  }
}
