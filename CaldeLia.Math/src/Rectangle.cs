using System;
using System.Globalization;
using CaldeLia.Math.Data;
using CaldeLia.Core.Conversion;
using CaldeLia.Core.Serialization;

namespace CaldeLia.Math
{
    /// <summary>
    /// a 2d rectangle
    /// </summary>
    [Parser("Parse")]
    public class Rectangle
    {
        /// <summary>
        /// creates a new rectangle
        /// </summary>
        /// <param name="x">x position of the rectangle</param>
        /// <param name="y">y position of the rectangle</param>
        /// <param name="width">width of the rectangle</param>
        /// <param name="height">height of the rectangle</param>
        public Rectangle(float x, float y, float width, float height) {
            X = x;
            Y = y;
            Width = width;
            Height = height;
        }

        /// <summary>
        /// creates a new rectangle
        /// </summary>
        /// <param name="origin">origin position of rectangle</param>
        /// <param name="size">size of rectangle</param>
        public Rectangle(Vector2f origin, Vector2f size)
            : this(origin.X, origin.Y, size.X, size.Y) {
        }

        /// <summary>
        /// X position of rectangle
        /// </summary>
        public float X { get; set; }

        /// <summary>
        /// Y position of rectangle
        /// </summary>
        public float Y { get; set; }

        /// <summary>
        /// width of rectangle
        /// </summary>
        public float Width { get; set; }

        /// <summary>
        /// height of rectangle
        /// </summary>
        public float Height { get; set; }

        /// <summary>
        /// gets the left border position of the rectangle
        /// </summary>
        public float Left => X;

        /// <summary>
        /// gets the right border position of the rectangle
        /// </summary>
        public float Right => X + Width;

        /// <summary>
        /// gets the top border position of the rectangle
        /// </summary>
        public float Top => Y;

        /// <summary>
        /// gets the bottom border position of the rectangle
        /// </summary>
        public float Bottom => Y + Height;

        /// <summary>
        /// gets the upper left corner of the rectangle
        /// </summary>
        public Vector2f UpperLeft => new Vector2f(X, Y);

        /// <summary>
        /// gets the upper right corner of the rectangle
        /// </summary>
        public Vector2f UpperRight => new Vector2f(Right, Top);

        /// <summary>
        /// gets the lower left corner of the rectangle
        /// </summary>
        public Vector2f LowerLeft => new Vector2f(Left, Bottom);

        /// <summary>
        /// gets the lower right corner of the rectangle
        /// </summary>
        public Vector2f LowerRight => new Vector2f(Right, Bottom);

        /// <summary>
        /// parses a rectangle from a string
        /// </summary>
        /// <param name="data">data containing rect data</param>
        /// <returns>new rectangle</returns>
        public static Rectangle Parse(string data)
        {
            string[] splits = data.Split(',');

            if (splits.Length != 4)
                throw new InvalidOperationException("Invalid argument count");

            return new Rectangle(Converter.Convert<float>(splits[0], false), Converter.Convert<float>(splits[1], false),
                                 Converter.Convert<float>(splits[2], false), Converter.Convert<float>(splits[3], false));
        }

        /// <summary>
        /// converts the rectangle to a string representation
        /// </summary>
        /// <returns>string representation of the rectangle</returns>
        public override string ToString()
        {
            return String.Format("{0},{1},{2},{3}", X.ToString(CultureInfo.InvariantCulture),
                                 Y.ToString(CultureInfo.InvariantCulture),
                                 Width.ToString(CultureInfo.InvariantCulture),
                                 Height.ToString(CultureInfo.InvariantCulture));
        }
    }
}
