using System;
using CaldeLia.Math.Data;

namespace CaldeLia.Math.Geometry {

    /// <summary>
    /// three-dimensional field without rotation
    /// </summary>
    public class AxisAlignedBox {
        private readonly Vector3f minimumcoordinates;
        private readonly Vector3f maximumcoordinates;

        /// <summary>
        /// creates an axis aligned box
        /// </summary>
        public AxisAlignedBox(Vector3f minimumcoordinates, Vector3f maximumcoordinates) {
            this.minimumcoordinates = minimumcoordinates;
            this.maximumcoordinates = maximumcoordinates;
        }

        /// <summary>
        /// coordinate with the lowest values for all three components
        /// </summary>
        public Vector3f MinimumCoordinates => minimumcoordinates;

        /// <summary>
        /// coordinate with the highest values for all three components
        /// </summary>
        public Vector3f MaximumCoordinates => maximumcoordinates;

        /// <summary>
        /// position at the center of this box
        /// </summary>
        public Vector3f Center => MinimumCoordinates + (Dimensions * 0.5f);

        /// <summary>
        /// dimensions of this box
        /// </summary>
        public Vector3f Dimensions => MaximumCoordinates - MinimumCoordinates;

        /// <summary>
        /// location of the top face's center
        /// </summary>
        public Vector3f TopCenter => new Vector3f(Center.X, Center.Y, MaximumCoordinates.Z);

        /// <summary>
        /// location of the bottom face's center
        /// </summary>
        public Vector3f BottomCenter => new Vector3f(Center.X, Center.Y, MinimumCoordinates.Z);

        /// <summary>
        /// location of the left side face's center
        /// </summary>
        public Vector3f LeftCenter => new Vector3f(MinimumCoordinates.X, Center.Y, Center.Z);

        /// <summary>
        /// location of the right side face's center
        /// </summary>
        public Vector3f RightCenter => new Vector3f(MaximumCoordinates.X, Center.Y, Center.Z);
        
        /// <summary>
        /// location of the front face's center
        /// </summary>
        public Vector3f FrontCenter => new Vector3f(Center.X, MaximumCoordinates.Y, Center.Z);
        
        /// <summary>
        /// location of the back face's center
        /// </summary>
        public Vector3f BackCenter => new Vector3f(Center.X, MinimumCoordinates.Y, Center.Z);
    }
}
