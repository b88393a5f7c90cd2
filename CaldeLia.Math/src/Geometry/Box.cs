using CaldeLia.Math.Data;

namespace CaldeLia.Math.Geometry {

    /// <summary>
    /// describes a box by its center location and half size
    /// </summary>
    public class Box {
        private readonly Vector3f location;
        private readonly Vector3f halfsize;

        /// <summary>
        /// creates a box
        /// </summary>
        public Box(Vector3f location, Vector3f halfsize) {
            this.location = location;
            this.halfsize = halfsize;
        }

        /// <summary>
        /// location of the center of this box
        /// </summary>
        public Vector3f Location => location;

        /// <summary>
        /// Half of the size of this box is this half size on each axis
        /// </summary>
        public Vector3f HalfSize => halfsize;

        /// <summary>
        /// left back bottom vertex
        /// </summary>
        public Vector3f LBB => new Vector3f(location.X - halfsize.X, location.Y - halfsize.Y, location.Z - halfsize.Z);

        /// <summary>
        /// right back bottom vertex
        /// </summary>
        public Vector3f RBB => new Vector3f(location.X + halfsize.X, location.Y - halfsize.Y, location.Z - halfsize.Z);

        /// <summary>
        /// left front bottom vertex
        /// </summary>
        public Vector3f LFB => new Vector3f(location.X - halfsize.X, location.Y + halfsize.Y, location.Z - halfsize.Z);

        /// <summary>
        /// right front bottom vertex
        /// </summary>
        public Vector3f RFB => new Vector3f(location.X + halfsize.X, location.Y + halfsize.Y, location.Z - halfsize.Z);

        /// <summary>
        /// left back top vertex
        /// </summary>
        public Vector3f LBT => new Vector3f(location.X - halfsize.X, location.Y - halfsize.Y, location.Z + halfsize.Z);

        /// <summary>
        /// right back top vertex
        /// </summary>
        public Vector3f RBT => new Vector3f(location.X + halfsize.X, location.Y - halfsize.Y, location.Z + halfsize.Z);

        /// <summary>
        /// left front top vertex
        /// </summary>
        public Vector3f LFT => new Vector3f(location.X - halfsize.X, location.Y + halfsize.Y, location.Z + halfsize.Z);

        /// <summary>
        /// right front top vertex
        /// </summary>
        public Vector3f RFT => new Vector3f(location.X + halfsize.X, location.Y + halfsize.Y, location.Z + halfsize.Z);
    }
}
