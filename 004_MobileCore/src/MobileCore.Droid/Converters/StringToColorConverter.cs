/*
 * ReactiveUI converter from a string to an Android Color, using the ToColor extension and
 * reporting success on each call.
 */
using System;
using Android.Graphics;
using MobileCore.Droid.Extensions;
using ReactiveUI;

namespace MobileCore.Droid.Converters
{
    public class StringToColorConverter : IBindingTypeConverter
    {
        public int GetAffinityForObjects(Type fromType, Type toType)
        {
            // Affinity 100 only for string to Color.
            return fromType == typeof(string) && toType == typeof(Color) ? 100 : 0;
        }

        public bool TryConvert(object from, Type toType, object conversionHint, out object result)
        {
            var value = (string)from;
            result = value.ToColor();
            return true;
        }
    }
}
