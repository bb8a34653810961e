using System;
using System.Diagnostics.CodeAnalysis;
using Microsoft.Xna.Framework;
using ReactiveUI;
using Splat;
using Vector2Extensions;

namespace ScatterNote.Board.Converters
{
	/// <summary>
	/// Splat has a problem with IBindingTypeConverter<string, Color>, because any types that
	/// inherit from Color can conflict. Have to create custom type per property.
	/// </summary>
	public class MonoGameColorConverter : IBindingTypeConverter, IEnableLogger
	{
		/// <summary>
		/// Affinity 100 claims string-to-Color bindings; 0 leaves any other pair to other
		/// converters.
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
			// The parsed color keeps whatever alpha ToColor returns, unlike
			// ColorConverterWithAlpha.
			result = ColorExt.ToColor(color);
			return true;
		}
	}
}
