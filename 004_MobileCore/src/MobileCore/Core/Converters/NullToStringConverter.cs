/*
 * Turns null strings into empty strings for string-to-string ReactiveUI bindings, so a bound null
 * arrives as an empty string.
 */
using System;
using System.Linq;
using ReactiveUI;
using Splat;

namespace MobileCore.Core.Converters
{
    public class NullToStringConverter : IBindingTypeConverter, IEnableLogger
    {
        public int GetAffinityForObjects(Type fromType, Type toType)
        {
            if (fromType != typeof(string) || toType != typeof(string))
            {
                return 0;
            }

            return 100;
        }

        public bool TryConvert(object from, Type toType, object conversionHint, out object result)
        {
            var str = (string)from;
            // Empty input already maps to itself, so only null actually changes.
            result = string.IsNullOrEmpty(str) ? string.Empty : str;
            return true;
        }
    }
}
