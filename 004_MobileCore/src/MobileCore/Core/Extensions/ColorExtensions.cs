/*
 * Classifies colours written as space-separated decimal red, green and blue components, such as
 * "255 200 100", by parsing each component into a byte and applying a brightness or range test.
 */
using System;

namespace MobileCore.Core.Extensions
{
	public static class ColorExtensions
	{
		public static bool IsBright(this string color)
		{
			if (string.IsNullOrEmpty(color))
			{
				return false;
			}

			byte r = 0x00;
			byte g = 0x00;
			byte b = 0x00;
			// Missing components stay 0, so "255" reads as pure red; a part that is not a number
			// or exceeds 255 makes Convert.ToByte throw.
			var values = color.Split(' ');
			if (values.Length >= 1)
			{
				r = Convert.ToByte(values[0]);
			}
			if (values.Length >= 2)
			{
				g = Convert.ToByte(values[1]);
			}
			if (values.Length >= 3)
			{
				b = Convert.ToByte(values[2]);
			}

			// This is weighted luminance scaled to 0..1: "255 255 0" gives (76.2 + 149.7 + 0) /
			// 255 ≈ 0.89, which is above 0.7, so it counts as bright.
			var brightness = ((0.299 * r) + (0.587 * g) + (0.114 * b)) / 255;
			return brightness > 0.7;
		}

		public static bool IsYellow(this string color)
		{
			if (string.IsNullOrEmpty(color))
			{
				return false;
			}

			byte r = 0x00;
			byte g = 0x00;
			byte b = 0x00;
			var values = color.Split(' ');
			if (values.Length >= 1)
			{
				r = Convert.ToByte(values[0]);
			}
			if (values.Length >= 2)
			{
				g = Convert.ToByte(values[1]);
			}
			if (values.Length >= 3)
			{
				b = Convert.ToByte(values[2]);
			}

			return r > 200 && g > 190 && b < 160;
		}

		public static bool IsWhite(this string color)
		{
			if (string.IsNullOrEmpty(color))
			{
				return false;
			}

			byte r = 0x00;
			byte g = 0x00;
			byte b = 0x00;
			var values = color.Split(' ');
			if (values.Length >= 1)
			{
				r = Convert.ToByte(values[0]);
			}
			if (values.Length >= 2)
			{
				g = Convert.ToByte(values[1]);
			}
			if (values.Length >= 3)
			{
				b = Convert.ToByte(values[2]);
			}

			return r > 240 && g > 240 && b > 240;
		}
	}
}
