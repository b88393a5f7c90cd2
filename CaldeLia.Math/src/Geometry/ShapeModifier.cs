namespace CaldeLia.Math.Geometry {

    /// <summary>
    /// Used to modify parameters when building geometric shapes
    /// </summary>
    public class ShapeModifier {
        public ShapeModifier() : this(0, 0, 0) { }

        public ShapeModifier(float translationX, float translationY, float translationZ, Direction3 filter = Direction3.All, bool inverted = false) {
            Filter = filter;
            Inverted = inverted;
            TranslationX = translationX;
            TranslationY = translationY;
            TranslationZ = translationZ;
        }

        /// <summary>
        /// Used to filter for parts of a shape where to generate geometry
        /// </summary>
        public Direction3 Filter { get; set; }

        /// <summary>
        /// determines whether to invert normals and face orientation of the geometry
        /// </summary>
        public bool Inverted { get; set; }

        /// <summary>
        /// translates the geometry on x-axis
        /// </summary>
        public float TranslationX { get; set; }

        /// <summary>
        /// translates the geometry on y-axis
        /// </summary>
        public float TranslationY { get; set; }

        /// <summary>
        /// translates the geometry on z-axis
        /// </summary>
        public float TranslationZ { get; set; }
    }
}
