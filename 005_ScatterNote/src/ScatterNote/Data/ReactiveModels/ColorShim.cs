/*
 * Holds one color string; every assignment to Color goes through the base class's SetProperty with
 * the private backing field.
 */
using MobileCore.Data;
using MobileCore.Data.Interfaces;

namespace ScatterNote.Data.ReactiveModels
{
    public class ColorShim : BaseReactiveModel, Interfaces.IColorable
    {
        string backgroundColor;
        public string Color
        {
            set { this.SetProperty(ref this.backgroundColor, value); }
            get { return this.backgroundColor; }
        }
    }
}
