/*
 * Runs a string through a binding converter and casts the result to Color, ignoring the success
 * flag.
 */
using System;
using Android.Graphics;
using ReactiveUI;

namespace MobileCore.Droid.Converters
{
    public static class ConverterHelper
    {
        public static Color Convert(string source, IBindingTypeConverter converter)
        {
            converter.TryConvert(source, typeof(string), string.Empty, out object result);
            return (Color)result;
        }
    }
}
