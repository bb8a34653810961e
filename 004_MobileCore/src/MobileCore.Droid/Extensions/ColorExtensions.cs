using System;
using Android.Graphics;

namespace MobileCore.Droid.Extensions
{
    public static class ColorExtensions
    {
        /// <summary>A colour from its "r g b" or "r g b a" text.</summary>
        public static Color ToColor(this string color)
        {
            var values = color.Split(' ');
            var alpha = values.Length >= 4 ? Convert.ToByte(values[3]) : 255;
            return new Color(Convert.ToByte(values[0]), Convert.ToByte(values[1]), Convert.ToByte(values[2]), alpha);
        }

        /// <summary>The "r g b a" text of a colour.</summary>
        public static string StringFromColor(this Color color)
        {
            return $"{color.R} {color.G} {color.B} {color.A}";
        }
    }
}
