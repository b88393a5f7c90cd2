/*
 * Flags for the six axis sides, one bit each from 1 to 32; they combine with |, All being 63.
 */
using System;

namespace CaldeLia.Math.Geometry {

    /// <summary>
    /// sides along the three axes
    /// </summary>
    [Flags]
    public enum Direction3 {
        XNegative = 1,
        XPositive = 2,
        YNegative = 4,
        YPositive = 8,
        ZNegative = 16,
        ZPositive = 32,
        All = XNegative | XPositive | YNegative | YPositive | ZNegative | ZPositive
    }
}
