// Stand-ins for the Vector2Extensions and MatrixExtensions libraries (not served here): colours from the
// app's "r g b a" strings, and a matrix applied to a point.
using System;
using Microsoft.Xna.Framework;

namespace Vector2Extensions
{
    public static class ColorExt
    {
        /// <summary>A colour from "r g b" or "r g b a" (0-255 each); alpha is 255 where it is left out.</summary>
        public static Color ToColor(this string color)
        {
            var values = (color ?? string.Empty).Split(' ', StringSplitOptions.RemoveEmptyEntries);
            byte Value(int index, byte missing) => index < values.Length ? Convert.ToByte(values[index]) : missing;
            return new Color(Value(0, 0), Value(1, 0), Value(2, 0), Value(3, 255));
        }
    }
}

namespace MatrixExtensions
{
    public static class MatrixExt
    {
        public static Vector2 Multiply(this Matrix matrix, Vector2 point) => Vector2.Transform(point, matrix);
    }
}
