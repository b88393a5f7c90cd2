/*
 * Describes a two-dimensional rectangle by its minimum and maximum corners, and works out its
 * size, center and edge midpoints from them on each read instead of storing them.
 */
using CaldeLia.Math.Data;

namespace CaldeLia.Math.Geometry {
    public class AxisAlignedBox2 {
        public AxisAlignedBox2(Vector2f minimumcoordinates, Vector2f maximumcoordinates) {
            MinimumCoordinates = minimumcoordinates;
            MaximumCoordinates = maximumcoordinates;
        }

        public Vector2f MinimumCoordinates { get; private set; }

        public Vector2f MaximumCoordinates { get; private set; }

        /// <summary>
        /// Half the dimensions are added to the minimum corner, so corners (0,0) and (4,2) give
        /// dimensions (4,2) and center (2,1).
        /// </summary>
        public Vector2f Center => MinimumCoordinates + (Dimensions * 0.5f);

        public Vector2f Dimensions => MaximumCoordinates - MinimumCoordinates;
        
        public Vector2f TopCenter => new Vector2f(Center.X, MaximumCoordinates.Y);

        public Vector2f BottomCenter => new Vector2f(Center.X, MinimumCoordinates.Y);

        public Vector2f LeftCenter => new Vector2f(MinimumCoordinates.X, Center.Y);

        public Vector2f RightCenter => new Vector2f(MaximumCoordinates.X, Center.Y);
    }
}
