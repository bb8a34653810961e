/*
 * Base for the app's help screens, holding colour strings that subclasses pass as the first
 * AddSlide argument.
 */
using MobileCore.Core.ViewModels;

namespace ScatterNote.Core.ViewModels.Help
{
    public abstract class ScatterNoteHelpViewModel : BaseHelpViewModel
    {
        protected const string color1 = "22 22 22";
        protected const string color2 = "0 188 212";
        protected const string color3 = "92 107 192";
        protected const string color4 = "76 175 80";
        protected const string color5 = "108 0 158";
    }
}
