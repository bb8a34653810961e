/*
 * Sixteen named colors, each given twice: as an int that packs red, green and blue into one 24-bit
 * value, and as a text string of four space-separated 0–255 components whose last component is
 * always 255.
 */
namespace ScatterNote.Data
{
    /// <summary>
    /// Each int equals red × 65536 + green × 256 + blue, taken from its text partner, so editing
    /// one form of a color means editing the other to keep the pair in step.
    /// </summary>
    public static class ColorConstants
    {
        //White
        public const int White = 16777215;
        public const string WhiteText = "255 255 255 255";
        //Battleship Gray
        public const int BattleshipGray = 8947848;
        /// <summary>
        /// For example, 136 × 65536 + 136 × 256 + 136 = 8947848, the int above.
        /// </summary>
        public const string BattleshipGrayText = "136 136 136 255";
        //Cafe Noir
        public const int CafeNoir = 4666387;
        public const string CafeNoirText = "71 52 19 255";
        //Rich Black
        public const int RichBlack = 1118481;
        public const string RichBlackText = "17 17 17 255";
        //Blizzard Blue
        public const int BlizzardBlue = 10939903;
        public const string BlizzardBlueText = "166 237 255 255";
        //Pacific Blue
        public const int PacificBlue = 3385543;
        public const string PacificBlueText = "51 168 199 255";
        //Royal Blue
        public const int RoyalBlue = 402537;
        public const string RoyalBlueText = "6 36 105 255";
        //Midnight Blue
        public const int MidnightBlue = 720967;
        public const string MidnightBlueText = "11 0 71 255";
        //Lemon Yellow
        public const int LemonYellow = 16642376;
        public const string LemonYellowText = "253 241 72 255";
        //Sheen Green
        public const int SheenGreen = 10544166;
        public const string SheenGreenText = "160 228 38 255";
        //Green - Pantone
        public const int GreenPantone = 4240203;
        public const string GreenPantoneText = "64 179 75 255";
        //Forest Green
        public const int ForestGreen = 18183;
        /// <summary>
        /// A zero red byte leaves a small int: 0 + 71 × 256 + 7 = 18183.
        /// </summary>
        public const string ForestGreenText = "0 71 7 255";
        //Amarinth Pink
        public const int AmarinthPink = 16749757;
        public const string AmarinthPinkText = "255 148 189 255";
        //Magenta Dye
        public const int MagentaDye = 12069232;
        public const string MagentaDyeText = "184 41 112 255";
        //Midnight
        public const int Midnight = 5701973;
        public const string MidnightText = "87 1 85 255";
        //Blood Red
        public const int BloodRed = 7012609;
        public const string BloodRedText = "107 1 1 255";
    }
}
