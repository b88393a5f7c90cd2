/*
 * RGBA colour whose channels are settable only inside the class, with value equality, linear
 * mixing and clamped scaling. The Parser attribute names Parse, and ToString writes the same
 * comma-separated invariant-culture form that Parse reads, so a colour round-trips through text.
 */
using System;
using System.Globalization;
using CaldeLia.Core.Serialization;

namespace CaldeLia.Math.Drawing {
  [Parser("Parse")]
  public class Color4 {
    public Color4(float red, float green, float blue, float alpha) {
      Red=red;
      Green=green;
      Blue=blue;
      Alpha=alpha;
    }

    /// <summary>
    /// Alpha is set to 1.
    /// </summary>
    public Color4(Color3 color) : this(color.Red,color.Green,color.Blue,1) {}

    public float Red { get; private set; }
    
    public float Green { get; private set; }
    
    public float Blue { get; private set; }
    
    public float Alpha { get; private set; }

    /// <summary>
    /// Returns a clamped copy, since the constructor accepts any value.
    /// </summary>
    public Color4 Normalize() {
      return new Color4(Clamp(Red),Clamp(Green),Clamp(Blue),Clamp(Alpha));
    }

    float Clamp(float value) {
      return MathCore.Clamp(value, 0, 1);
    }

    /// <summary>
    /// Linear interpolation per channel: amount 0 gives lhs and amount 1 gives rhs. Red values 0
    /// and 1 at amount 0.25 give 0.25, and an amount outside 0..1 extrapolates without clamping.
    /// </summary>
    public static Color4 Mix(Color4 lhs, Color4 rhs,float amount) {
      return new Color4(lhs.Red*(1-amount)+rhs.Red*amount,lhs.Green*(1-amount)+rhs.Green*amount,lhs.Blue*(1-amount)+rhs.Blue*amount,lhs.Alpha*(1-amount)+rhs.Alpha*amount);
    }

    /// <summary>
    /// Alpha is scaled and clamped along with the colour channels.
    /// </summary>
    public static Color4 operator *(Color4 color, float factor) {
      return new Color4(MathCore.Clamp(color.Red*factor,0,1),MathCore.Clamp(color.Green*factor,0,1),MathCore.Clamp(color.Blue*factor,0,1),MathCore.Clamp(color.Alpha*factor,0,1));
    }

    public static Color4 operator *(Color4 color, double factor) {
      return new Color4(MathCore.Clamp((float)(color.Red*factor),0,1),MathCore.Clamp((float)(color.Green*factor),0,1),MathCore.Clamp((float)(color.Blue*factor),0,1),MathCore.Clamp((float)(color.Alpha*factor),0,1));
    }

    /// <summary>
    /// Each access builds a new instance.
    /// </summary>
    public static Color4 White => new Color4(1,1,1,1);

    public static Color4 Black => new Color4(0,0,0,1);
    
    public static Color4 Gray => new Color4(0.5f,0.5f,0.5f,1);

    public static Color4 Parse(string text) {
      string[] parts=text.Split(',');
      float r=float.Parse(parts[0],CultureInfo.InvariantCulture);
      float g=float.Parse(parts[1],CultureInfo.InvariantCulture);
      float b=float.Parse(parts[2],CultureInfo.InvariantCulture);
      // Alpha is optional and defaults to 1. Fewer than three parts throws
      // IndexOutOfRangeException, and parts after the fourth are ignored.
      float a=parts.Length<4?1:float.Parse(parts[3],CultureInfo.InvariantCulture);
      return new Color4(r,g,b,a);
    }

    /// <summary>
    /// Exact float comparison, so colours that differ only by rounding are unequal.
    /// </summary>
    protected bool Equals(Color4 other) {
      return Red.Equals(other.Red) && Green.Equals(other.Green) && Blue.Equals(other.Blue) && Alpha.Equals(other.Alpha);
    }

    public override bool Equals(object obj) {
      if(ReferenceEquals(null,obj))
        return false;
      if(ReferenceEquals(this,obj))
        return true;
      // Requires the exact same runtime type, so a derived instance never equals a plain Color4.
      if(obj.GetType()!=GetType())
        return false;
      return Equals((Color4)obj);
    }

    /// <summary>
    /// Hashes the same four channels that Equals compares, so equal colours hash alike; unchecked
    /// lets the multiplication wrap on overflow.
    /// </summary>
    public override int GetHashCode() {
      unchecked {
        int hashCode=Red.GetHashCode();
        hashCode=(hashCode*397)^Green.GetHashCode();
        hashCode=(hashCode*397)^Blue.GetHashCode();
        hashCode=(hashCode*397)^Alpha.GetHashCode();
        return hashCode;
      }
    }

    public override string ToString() {
      return $"{Red.ToString(CultureInfo.InvariantCulture)},{Green.ToString(CultureInfo.InvariantCulture)},{Blue.ToString(CultureInfo.InvariantCulture)},{Alpha.ToString(CultureInfo.InvariantCulture)}";
    }
  }
}
