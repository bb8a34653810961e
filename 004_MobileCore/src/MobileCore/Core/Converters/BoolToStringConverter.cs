/*
 * Maps bool values to one of two configurable strings for ReactiveUI bindings, and claims only
 * bool-to-string conversions through its affinity.
 */
using System;
using System.Linq;
using ReactiveUI;
using Splat;

namespace MobileCore.Core.Converters
{
    public class BoolToStringConverter : IBindingTypeConverter, IEnableLogger
    {
        public string TrueString { get; set; }
        public string FalseString { get; set; }

        public BoolToStringConverter(string trueString = "", string falseString = "")
        {
            this.TrueString = trueString;
            this.FalseString = falseString;
        }

        public int GetAffinityForObjects(Type fromType, Type toType)
        {
            // Affinity 100 applies only to exactly bool to string; 0 leaves every other pair to
            // other converters.
            if (fromType != typeof(bool) || toType != typeof(string))
            {
                return 0;
            }

            return 100;
        }

        public bool TryConvert(object from, Type toType, object conversionHint, out object result)
        {
            // The unchecked cast means a null or non-bool source throws instead of returning
            // false.
            var b = (bool)from;
            result = b ? this.TrueString : this.FalseString;
            return true;
        }
    }
}
