/*
 * ReactiveUI binding converter that turns a nullable DateTime into long-date text, or "N/A" when
 * null.
 */
using System;
using Splat;
using ReactiveUI;

namespace MobileCore.Core.Converters {
    public class DateToStringConverter : IBindingTypeConverter, IEnableLogger {
        public int GetAffinityForObjects (Type fromType, Type toType) {
            // Affinity 100 claims DateTime? to string; 0 declines every other pair.
            if (fromType!=typeof (DateTime?) || toType!=typeof (string))
                return 0;
            return 100;
        }

        public bool TryConvert (object from, Type toType, object? conversionHint, out object? result) {
            var d=(DateTime?)from;
            // "D" is the current culture's long date pattern.
            result=d!=null?d.Value.ToString ("D"):"N/A";
            return true;
        }
    }
}
