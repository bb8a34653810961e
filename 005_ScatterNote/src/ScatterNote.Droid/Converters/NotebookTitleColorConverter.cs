/*
 * ReactiveUI binding converter that picks a title colour from a notebook's colour text: dark grey
 * (32,32,32) on bright colours and white on the rest.
 */
using System;
using Android.Graphics;
using MobileCore.Core.Extensions;
using ReactiveUI;
using Splat;

namespace ScatterNote.Droid.Converters
{
    public class NotebookTitleColorConverter : IBindingTypeConverter, IEnableLogger
    {
        #region Public Methods

        public int GetAffinityForObjects(Type fromType, Type toType)
        {
            // Affinity 100 for string to Color and 0 for any other pair, so ReactiveUI only picks
            // this converter for that pair.
            return (fromType == typeof(string) && toType == typeof(Color)) ? 100 : 0;
        }

        public bool TryConvert(object from, Type toType, object conversionHint, out object result)
        {
            // A direct cast, so a non-string input throws; any string returns true.
            var notebookColor = (string)from;

            if (notebookColor.IsBright())
            {
                result = new Color(32, 32, 32);
            }
            else
            {
                result = new Color(255, 255, 255);
            }
            return true;
        }

        #endregion
    }
}
