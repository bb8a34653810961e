/*
 * Fullscreen-themed Android activity that adds nothing of its own to HelpActivity, specialised for
 * TextGeneratorHelpViewModel.
 */
using Android.App;

using MobileCore.Droid.Activities;

using ScatterNote.Core.ViewModels.Help;

namespace ScatterNote.Droid.Activities.Help
{
    [Activity(Theme = "@style/FullscreenTheme")]
    public class TextGeneratorHelpActivity : HelpActivity<TextGeneratorHelpViewModel>
    {
    }
}
