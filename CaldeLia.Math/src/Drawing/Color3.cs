/*
 * Immutable RGB colour with float channels. Only scaling clamps the channels to 0..1;
 * construction, addition, subtraction and inversion keep any value.
 */
using System;
using System.Linq;

namespace CaldeLia.Math.Drawing {
  public class Color3 {
    readonly float red;
    readonly float green;
    readonly float blue;

    public Color3() : this(0,0,0) {}

    public Color3(float r, float g, float b) {
      red=r;
      green=g;
      blue=b;
    }

    /// <summary>
    /// Exactly three values are required; Parse relies on this to reject text with another
    /// component count.
    /// </summary>
    public Color3(params float[] data) {
      if(data.Length!=3)
        throw new InvalidOperationException("Invalid color data");
      red=data[0];
      green=data[1];
      blue=data[2];
    }

    public float Red => red;

    public float Green => green;

    public float Blue => blue;

    public Color3 Invert() {
      // Assumes channels in 0..1; a red of 1.2 inverts to −0.2.
      return new Color3(1 - red,1 - green,1 - blue);
    }
    
    public static Color3 Parse(string color) {
      // Splits on commas and trims each part, then parses with invariant culture, so "0.5, 1, 0"
      // gives (0.5, 1, 0) on any locale.
      return new Color3(color.Split(',').Select(s => float.Parse(s.Trim(), System.Globalization.CultureInfo.InvariantCulture)).ToArray());
    }

    /// <summary>
    /// Clamps after scaling: (0.6, 0.2, 0) * 2 gives (1, 0.4, 0).
    /// </summary>
    public static Color3 operator *(Color3 lhs,float rhs) {
      return new Color3(MathCore.Clamp(lhs.red*rhs,0,1),MathCore.Clamp(lhs.green*rhs,0,1),MathCore.Clamp(lhs.blue*rhs,0,1));
    }

    public static Color3 operator +(Color3 lhs,Color3 rhs) {
      return new Color3(lhs.red+rhs.red,lhs.green+rhs.green,lhs.blue+rhs.blue);
    }

    public static Color3 operator -(Color3 lhs,Color3 rhs) {
      return new Color3(lhs.red-rhs.red,lhs.green-rhs.green,lhs.blue-rhs.blue);
    }
  }
}
