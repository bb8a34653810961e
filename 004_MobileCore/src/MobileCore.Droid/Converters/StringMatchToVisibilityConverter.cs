/*
 * Converter that shows a view only when the bound string equals the value given at construction,
 * and collapses it otherwise.
 */
using System;
using Android.Views;
using ReactiveUI;

namespace MobileCore.Droid.Converters
{
    public class StringMatchToVisibilityConverter : IBindingTypeConverter
    {
        private string BaseValue { get; set; }

        public StringMatchToVisibilityConverter(string baseString)
        {
            BaseValue = baseString;
        }

        public int GetAffinityForObjects(Type fromType, Type toType)
        {
            return fromType == typeof(string) && toType == typeof(ViewStates) ? 100 : 0;
        }

        public bool TryConvert(object from, Type toType, object conversionHint, out object result)
        {
            var value = (string)from;
            // Ordinal, case-sensitive comparison; a null value matches only a null base value.
            result = value == BaseValue ? ViewStates.Visible : ViewStates.Gone;
            return true;
        }
    }
}
