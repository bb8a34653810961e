using System;
using Splat;
using ReactiveUI;

namespace MobileCore.Core.Converters {
    public class NullToBoolConverter : IBindingTypeConverter, IEnableLogger {
        public int GetAffinityForObjects(Type fromType, Type toType) {
            // Matches only a declared source type of exactly object with a bool target; a string
            // source, for example, gets affinity 0.
            if( fromType!=typeof( object ) || toType!=typeof( bool ) ) return 0;
            return 100;
        }

        public bool TryConvert(object from, Type toType, object conversionHint, out object? result) {
            // Returns true for any non-null value and false for null.
            result=from!=null;
            return true;
        }
    }
}
