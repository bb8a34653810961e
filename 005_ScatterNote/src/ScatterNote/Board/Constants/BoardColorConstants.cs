/*
 * Fixed card text colors and alpha factors that note cards and connection lines use when they draw
 * and fade.
 */
using Microsoft.Xna.Framework;

namespace ScatterNote.Board.Constants
{
	public static class BoardColorConstants
	{
		public static Color CardBlackText = new Color(0, 0, 0);
		public static Color CardWhiteText = new Color(255, 255, 255);

		public const float ConnectionAlpha = 0.4f;
		public const float ConnectionUnselectableAlpha = 0.15f;
		public const float UnselectableAlpha = 0.6f;
	}
}
