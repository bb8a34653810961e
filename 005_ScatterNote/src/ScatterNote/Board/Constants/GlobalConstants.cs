/*
 * Tuning values kept as compile-time constants. Being const, they are copied into calling code at
 * build time, so a change takes effect only after dependent code is rebuilt. Paired values form
 * ranges with the minimum below the maximum. The manual scale range, 0.25 to 3.5, is wider at both
 * ends than the automatic range, 0.375 to 1.7. The selection scales are multipliers grouped for
 * notes, connection lines and connection text, each with primary, secondary and unselectable
 * cases.
 */
namespace ScatterNote.Board.Constants
{
    public static class GlobalConstants
    {
        public const float CenterSeekStrength = 0.0065f;
        public const float SeparationStrength = 700f;
        public const float BoidMaxSpeed = 275f;

        public const float ConnectionSeparationStrength   = 1650f;
        public const float ConnectionCohesionStrength     = 2.83f;
        public const float FingerFlick             = 7000f;
        public const float ConnectionFlick         = 500f;
        public const float DisconnectFlick          = 1000f;
        public const float BoidRadius              = 64f;

        public const float BoidLaziness          = 0.55f;
        public const float LineThickness         = 12f;
        public const float ConnectionLineRadius  = 56f;

        public const float MaxAutoScale  = 1.7f;
        public const float MinAutoScale  = 0.375f;
        public const float MaxManualScale = 3.5f;
        public const float MinManualScale = 0.25f;

        public const float ScaleSpeed = 3f;
        public const float PanSpeed   = 3f;

        /// <summary>
        /// The only integer constant here; every other value is a float.
        /// </summary>
        public const int FontSize			= 32;

        public const float NoteLineWidthScale	  	    = 3.3f;
        public const float NoteFontMinScale		 	    = 1.0f;
		public const float NoteFontMaxScale	 			= 1.6f;
		public const float ConnectionLineWidthScale		= 2.5f;
		public const float ConnectionFontMinScale		= 1.0f;
		public const float ConnectionFontMaxScale		= 1.5f;

		public const float NotePrimarySelectedScale		  			= 1.8f;
		public const float NoteSecondarySelectedScale	  			= 1.25f;
		public const float NoteUnselectableScale          			= 0.6f;
		public const float ConnectionLinePrimarySelectedScale		= 4f;
		public const float ConnectionLineSecondarySelectedScale		= 1.5f;
		public const float ConnectionLineUnselectableScale=		  	0.8f;
		public const float ConnectionTextPrimarySelectedScale		= 1.3f;
		public const float ConnectionTextSecondarySelectedScale		= 1.15f;
		public const float ConnectionTextUnselectableScale	       	= 1.15f;
        public const float SelectionScaleTime                       = 0.12f;
	}
}
