/*
 * ReactiveUI binding converter that turns a bool into one of two integers given at construction:
 * the true value or the false value.
 */
using System;
using ReactiveUI;

namespace MobileCore.Droid.Converters
{
    public class BoolToColorConverter : IBindingTypeConverter
    {
        private int TrueColorResource { get; set; }
        private int FalseColorResource { get; set; }

        public BoolToColorConverter(int trueColorResource, int falseColorResource)
        {
            TrueColorResource = trueColorResource;
            FalseColorResource = falseColorResource;
        }

        public int GetAffinityForObjects(Type fromType, Type toType)
        {
            // Affinity 100 claims bool-to-int bindings, and 0 leaves every other pair to other
            // converters.
            return fromType == typeof(bool) && toType == typeof(int) ? 100 : 0;
        }

        public bool TryConvert(object from, Type toType, object conversionHint, out object result)
        {
            // from must be a boxed bool, because a null or another type makes this cast throw.
            var value = (bool)from;
            result = value ? TrueColorResource : FalseColorResource;
            return true;
        }
    }
}
