/*
 * Binding converter that turns a note's color string into black or white title text. This keeps
 * the title readable against the card background.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using MobileCore.Core.Extensions;
using ReactiveUI;
using ScatterNote.Board.Constants;
using Splat;
using Microsoft.Xna.Framework;

namespace ScatterNote.Board.Converters
{
	public class NoteTitleConverter : IBindingTypeConverter, IEnableLogger
	{
		/// <summary>
		/// Claims only string-to-Color bindings. Returning 0 for any other pair leaves those
		/// bindings to other converters.
		/// </summary>
		public int GetAffinityForObjects(Type fromType, Type toType)
		{
			if (fromType != typeof(string) || toType != typeof(Color))
			{
				return 0;
			}
			
			return 100;
		}

		public bool TryConvert([AllowNull] object from, Type toType, object conversionHint, [AllowNull] out object result)
		{
			string color = (string)from;
			
			// When IsBright reports the color as bright, black text is chosen; otherwise white.
			if (color.IsBright())
			{
				result = BoardColorConstants.CardBlackText;
			}
			else
			{
				result = BoardColorConstants.CardWhiteText;
			}
			
			return true;
		}
	}
}
