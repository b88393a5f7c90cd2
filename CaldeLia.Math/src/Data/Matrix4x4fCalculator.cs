/*
 * Works on 4x4 matrices stored as 16 consecutive floats at an offset in a caller's array, in
 * column-major order: row r, column c sits at offset + c*4 + r, so translation occupies 12..14.
 * Static methods write straight into a target. The instance methods Translate, Rotate and
 * MultiplyVector3 compute into a private 32-float scratch buffer made of two 16-float slots and
 * then copy the result back, so the caller's data is updated in place. All calls on one instance
 * share that buffer and its slot cursor.
 */
using System;
using System.Runtime;

namespace CaldeLia.Math.Data {
  public class Matrix4x4fCalculator {
    readonly float[] buffer=new float[32];

    int bufferoffset;

    /// <summary>
    /// Alternates between the slots: (0+16)&amp;31 = 16 and (16+16)&amp;31 = 0, so two consecutive
    /// calls always return different slots.
    /// </summary>
    int GetBufferOffset() {return bufferoffset=(bufferoffset+16)&31;}

    /// <summary>
    /// Computes target = lhs × rhs. target must not overlap lhs or rhs, because later entries read
    /// input values that earlier writes would already have replaced.
    /// </summary>
    public static void Multiply(float[] lhs,int lhsoffset,float[] rhs,int rhsoffset,float[] target,int targetoffset) {
      target[targetoffset+ 0]=lhs[lhsoffset+ 0]*rhs[rhsoffset+0]+lhs[lhsoffset+ 4]*rhs[rhsoffset+1]+lhs[lhsoffset+ 8]*rhs[rhsoffset+ 2]+lhs[lhsoffset+12]*rhs[rhsoffset+ 3];
      target[targetoffset+ 1]=lhs[lhsoffset+ 1]*rhs[rhsoffset+0]+lhs[lhsoffset+ 5]*rhs[rhsoffset+1]+lhs[lhsoffset+ 9]*rhs[rhsoffset+ 2]+lhs[lhsoffset+13]*rhs[rhsoffset+ 3];
      target[targetoffset+ 2]=lhs[lhsoffset+ 2]*rhs[rhsoffset+0]+lhs[lhsoffset+ 6]*rhs[rhsoffset+1]+lhs[lhsoffset+10]*rhs[rhsoffset+ 2]+lhs[lhsoffset+14]*rhs[rhsoffset+ 3];
      target[targetoffset+ 3]=lhs[lhsoffset+ 3]*rhs[rhsoffset+0]+lhs[lhsoffset+ 7]*rhs[rhsoffset+1]+lhs[lhsoffset+11]*rhs[rhsoffset+ 2]+lhs[lhsoffset+15]*rhs[rhsoffset+ 3];
      target[targetoffset+ 4]=lhs[lhsoffset+ 0]*rhs[rhsoffset+4]+lhs[lhsoffset+ 4]*rhs[rhsoffset+5]+lhs[lhsoffset+ 8]*rhs[rhsoffset+ 6]+lhs[lhsoffset+12]*rhs[rhsoffset+ 7];
      target[targetoffset+ 5]=lhs[lhsoffset+ 1]*rhs[rhsoffset+4]+lhs[lhsoffset+ 5]*rhs[rhsoffset+5]+lhs[lhsoffset+ 9]*rhs[rhsoffset+ 6]+lhs[lhsoffset+13]*rhs[rhsoffset+ 7];
      target[targetoffset+ 6]=lhs[lhsoffset+ 2]*rhs[rhsoffset+4]+lhs[lhsoffset+ 6]*rhs[rhsoffset+5]+lhs[lhsoffset+10]*rhs[rhsoffset+ 6]+lhs[lhsoffset+14]*rhs[rhsoffset+ 7];
      target[targetoffset+ 7]=lhs[lhsoffset+ 3]*rhs[rhsoffset+4]+lhs[lhsoffset+ 7]*rhs[rhsoffset+5]+lhs[lhsoffset+11]*rhs[rhsoffset+ 6]+lhs[lhsoffset+15]*rhs[rhsoffset+ 7];
      target[targetoffset+ 8]=lhs[lhsoffset+ 0]*rhs[rhsoffset+8]+lhs[lhsoffset+ 4]*rhs[rhsoffset+9]+lhs[lhsoffset+ 8]*rhs[rhsoffset+10]+lhs[lhsoffset+12]*rhs[rhsoffset+11];
      target[targetoffset+ 9]=lhs[lhsoffset+ 1]*rhs[rhsoffset+8]+lhs[lhsoffset+ 5]*rhs[rhsoffset+9]+lhs[lhsoffset+ 9]*rhs[rhsoffset+10]+lhs[lhsoffset+13]*rhs[rhsoffset+11];
      target[targetoffset+10]=lhs[lhsoffset+ 2]*rhs[rhsoffset+8]+lhs[lhsoffset+ 6]*rhs[rhsoffset+9]+lhs[lhsoffset+10]*rhs[rhsoffset+10]+lhs[lhsoffset+14]*rhs[rhsoffset+11];
      target[targetoffset+11]=lhs[lhsoffset+ 3]*rhs[rhsoffset+8]+lhs[lhsoffset+ 7]*rhs[rhsoffset+9]+lhs[lhsoffset+11]*rhs[rhsoffset+10]+lhs[lhsoffset+15]*rhs[rhsoffset+11];
      target[targetoffset+12]=lhs[lhsoffset+ 0]*rhs[rhsoffset+12]+lhs[lhsoffset+ 4]*rhs[rhsoffset+13]+lhs[lhsoffset+ 8]*rhs[rhsoffset+14]+lhs[lhsoffset+12]*rhs[rhsoffset+15];
      target[targetoffset+13]=lhs[lhsoffset+ 1]*rhs[rhsoffset+12]+lhs[lhsoffset+ 5]*rhs[rhsoffset+13]+lhs[lhsoffset+ 9]*rhs[rhsoffset+14]+lhs[lhsoffset+13]*rhs[rhsoffset+15];
      target[targetoffset+14]=lhs[lhsoffset+ 2]*rhs[rhsoffset+12]+lhs[lhsoffset+ 6]*rhs[rhsoffset+13]+lhs[lhsoffset+10]*rhs[rhsoffset+14]+lhs[lhsoffset+14]*rhs[rhsoffset+15];
      target[targetoffset+15]=lhs[lhsoffset+ 3]*rhs[rhsoffset+12]+lhs[lhsoffset+ 7]*rhs[rhsoffset+13]+lhs[lhsoffset+11]*rhs[rhsoffset+14]+lhs[lhsoffset+15]*rhs[rhsoffset+15];
    }

    /// <summary>
    /// Transforms the point x, y, z in place with an implied w of 1, so translation is added; the
    /// bottom row is ignored. With translation (5,0,0), (1,2,3) becomes (6,2,3).
    /// </summary>
    public void MultiplyVector3(float[] matrix,int matrixoffset,float[] vector,int vectoroffset) {
      // Results go to scratch first because every output component reads all three input
      // components.
      int offset=GetBufferOffset();
      buffer[offset]=vector[vectoroffset]*matrix[matrixoffset+0]+vector[vectoroffset+1]*matrix[matrixoffset+ 4]+vector[vectoroffset+2]*matrix[matrixoffset+ 8]+matrix[matrixoffset+12];
      buffer[offset+1]=vector[vectoroffset]*matrix[matrixoffset+1]+vector[vectoroffset+1]*matrix[matrixoffset+5]+vector[vectoroffset+2]*matrix[matrixoffset+ 9]+matrix[matrixoffset+13];
      buffer[offset+2]=vector[vectoroffset]*matrix[matrixoffset+2]+vector[vectoroffset+1]*matrix[matrixoffset+6]+vector[vectoroffset+2]*matrix[matrixoffset+10]+matrix[matrixoffset+14];
      Array.Copy(buffer,offset,vector,vectoroffset,3);
    }

    /// <summary>
    /// Writes all 16 entries, so the target need not be cleared first.
    /// </summary>
    public static void Translation(float x,float y,float z,float[] target,int offset) {
      target[offset+ 0]=1; target[offset+ 4]=0; target[offset+ 8]=0; target[offset+12]=x;
      target[offset+ 1]=0; target[offset+ 5]=1; target[offset+ 9]=0; target[offset+13]=y;
      target[offset+ 2]=0; target[offset+ 6]=0; target[offset+10]=1; target[offset+14]=z;
      target[offset+ 3]=0; target[offset+ 7]=0; target[offset+11]=0; target[offset+15]=1;
    }

    public static void Identity(float[] target,int offset) {
      target[offset+ 0]=1; target[offset+ 4]=0; target[offset+ 8]=0; target[offset+12]=0;
      target[offset+ 1]=0; target[offset+ 5]=1; target[offset+ 9]=0; target[offset+13]=0;
      target[offset+ 2]=0; target[offset+ 6]=0; target[offset+10]=1; target[offset+14]=0;
      target[offset+ 3]=0; target[offset+ 7]=0; target[offset+11]=0; target[offset+15]=1;
    }

    /// <summary>
    /// The first digit of each parameter is the column and the second is the row. The argument list
    /// therefore reads row by row, like the matrix written out.
    /// </summary>
    public static void SetMatrixData(float m00, float m10, float m20, float m30, float m01, float m11, float m21, float m31, float m02, float m12, float m22, float m32, float m03, float m13, float m23, float m33, float[] matrix, int offset) {
      matrix[offset+ 0]=m00;
      matrix[offset+ 4]=m10;
      matrix[offset+ 8]=m20;
      matrix[offset+12]=m30;
      matrix[offset+ 1]=m01;
      matrix[offset+ 5]=m11;
      matrix[offset+ 9]=m21;
      matrix[offset+13]=m31;
      matrix[offset+ 2]=m02;
      matrix[offset+ 6]=m12;
      matrix[offset+10]=m22;
      matrix[offset+14]=m32;
      matrix[offset+ 3]=m03;
      matrix[offset+ 7]=m13;
      matrix[offset+11]=m23;
      matrix[offset+15]=m33;
    }

    /// <summary>
    /// Post-multiplies (matrix = matrix × T), so the translation acts in the matrix's local frame.
    /// Translating the identity by (1,0,0) and then by (2,0,0) leaves 3 at entry 12.
    /// </summary>
    public void Translate(float x,float y,float z,float[] matrix,int offset) {
      int translationoffset = GetBufferOffset();
      Translation(x,y,z,buffer,translationoffset);
      int resultoffset=GetBufferOffset();
      // The two slots are distinct, so Multiply's output never overlaps the translation it reads.
      // The caller's matrix changes only at the final copy.
      Multiply(matrix,offset,buffer,translationoffset,buffer,resultoffset);

      Array.Copy(buffer,resultoffset,matrix,offset,16);
    }

    public void Rotate(float angle,float x,float y,float z,float[] matrix,int offset) {
      int rotationoffset = GetBufferOffset();
      // Both slots are taken before Rotation writes, which still gives two distinct slots.
      int resultoffset=GetBufferOffset();
      Rotation(angle,x,y,z,buffer,rotationoffset);
      Multiply(matrix,offset,buffer,rotationoffset,buffer,resultoffset);

      Array.Copy(buffer,resultoffset,matrix,offset,16);
    }

    /// <summary>
    /// Axis-angle rotation with the angle in radians. The axis is used as given, so a non-unit axis
    /// also scales and shears.
    /// </summary>
    public static void Rotation(float angle,float x,float y,float z,float[] target,int offset) {
      // A zero angle yields the identity directly, whatever the axis.
      if(MathCore.Equals(angle,0)) {
        Identity(target,offset);
        return;
      }

      float c = (float) System.Math.Cos(angle);
      float s = (float) System.Math.Sin(angle);
      float omc = 1 - c;
      // Diagonal terms are c + axis component²·(1−c). For axis (0,0,1) and angle π/2, c≈0 and s=1,
      // so a≈0, b≈0 and d=1.
      float a=c+x*x*omc;
      float b=c+y*y*omc;
      float d=c+z*z*omc;

      float xym = x*y*omc;
      float temp=z*s;
      // Each off-diagonal pair shares the (1−c) product and adds or subtracts the sine term of the
      // third axis component.
      float e=xym+temp;
      float f = xym-temp;
      float xmz=x*z*omc;
      temp=y*s;
      float g=xmz-temp;
      float h = xmz+temp;
      float ymz=y*z*omc;
      temp=x*s;
      float i=ymz+temp;
      float j = ymz-temp;

      // Continuing the example, row 0 is (0,1,0) and row 1 is (−1,0,0), so MultiplyVector3 maps
      // (1,0,0) to about (0,−1,0).
      Matrix4x4fCalculator.SetMatrixData(a,e,g,0,
        f,b,i,0,
        h,j,d,0,
        0,0,0,1,target,offset);
    }
  }
}
