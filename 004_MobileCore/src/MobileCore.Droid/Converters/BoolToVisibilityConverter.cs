/*
 * ReactiveUI converter that turns a bool into Visible or Gone, so a false value also removes the
 * view from layout.
 */
using System;
using Android.Views;
using ReactiveUI;

namespace MobileCore.Droid.Converters
{
    public class BoolToVisibilityConverter : IBindingTypeConverter
    {
        public int GetAffinityForObjects(Type fromType, Type toType)
        {
            // Claims the bool-to-ViewStates pair with 100 and declines all others with 0.
            return fromType == typeof(bool) && toType == typeof(ViewStates) ? 100 : 0;
        }

        public bool TryConvert(object from, Type toType, object conversionHint, out object result)
        {
            var value = (bool)from;
            result = value ? ViewStates.Visible : ViewStates.Gone;
            return true;
        }
    }
}
