/*
 * ReactiveUI binding converter that negates a boolean for bool-to-bool bindings.
 */
using System;
using Splat;
using ReactiveUI;

namespace MobileCore.Core.Converters {
    public class InvertBoolConverter:IBindingTypeConverter, IEnableLogger {
        public int GetAffinityForObjects(Type fromType, Type toType) {
            // Returns 100 only when both types are bool and 0 otherwise, so ReactiveUI favors it
            // for that pair.
            if( fromType!=typeof( Boolean ) || toType!=typeof( Boolean ) ) return 0;
            return 100;
        }

        public bool TryConvert(object from, Type toType, object conversionHint, out object? result) {
            var value=(bool)from;
            result=!value;
            return true;
        }
    }
}
