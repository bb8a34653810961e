/*
 * Maps screen names to Android activities. NavigateTo caches any parameters, then starts the
 * activity that matches the name, passing false as GetIntent's second argument. ResetInitialScreen
 * accepts only Start and Main and passes true. Both throw ArgumentOutOfRangeException for any
 * other name. NavigateTo takes presenter and navigationType but does not read them.
 */
using System;
using Android.Content;
using ScatterNote.Droid.Activities;
using ScatterNote.Droid.Activities.Help;
using MobileCore.Core.Routing;
using MobileCore.Core.Services.Interfaces;
using MobileCore.Droid.Routing;

namespace ScatterNote.Droid.Routing
{
    public class DroidRouter : BaseDroidRouter
    {
        public DroidRouter(Context context) : base(context)
        { }

        public override void NavigateTo(string screen, IScreenPresentationHandler presenter = null, IParameters parameters = null, NavigationType navigationType = NavigationType.Undefined)
        {
            // Parameters are cached before the activity starts; a null argument skips caching.
            parameters?.AddToCache();

            // Names are matched exactly and case-sensitively; for example "main" falls through to
            // the default case.
            switch (screen)
            {
                case "Start":
                    // Every NavigateTo case passes false, unlike the same screens in
                    // ResetInitialScreen.
                    context.StartActivity(GetIntent(typeof(StartActivity), false));
                    break;
                case "Main":
                    context.StartActivity(GetIntent(typeof(NotebooksActivity), false));
                    break;
                case "Notebook":
                    context.StartActivity(GetIntent(typeof(NotebookActivity), false));
                    break;
                case "Note":
                    context.StartActivity(GetIntent(typeof(NoteActivity), false));
                    break;
                case "Connection":
                    context.StartActivity(GetIntent(typeof(ConnectionActivity), false));
                    break;
                case "Intro":
                    context.StartActivity(GetIntent(typeof(IntroActivity), false));
                    break;
                case "NotebooksHelp":
                    context.StartActivity(GetIntent(typeof(NotebooksHelpActivity), false));
                    break;
                case "NotebookHelp":
                    context.StartActivity(GetIntent(typeof(NotebookHelpActivity), false));
                    break;
                case "NoteHelp":
                    context.StartActivity(GetIntent(typeof(NoteHelpActivity), false));
                    break;
                case "TextGeneratorHelp":
                    context.StartActivity(GetIntent(typeof(TextGeneratorHelpActivity), false));
                    break;
                case "Login":
                    context.StartActivity(GetIntent(typeof(LoginActivity), false));
                    break;
                case "CreateAccount":
                    context.StartActivity(GetIntent(typeof(CreateAccountActivity), false));
                    break;
                case "ForgotPassword":
                    context.StartActivity(GetIntent(typeof(ForgotPasswordActivity), false));
                    break;
                case "Subscription":
                    context.StartActivity(GetIntent(typeof(SubscriptionActivity), false));
                    break;
                case "AccountSettings":
                    context.StartActivity(GetIntent(typeof(AccountSettingsActivity), false));
                    break;
                case "TextGenerator":
                    context.StartActivity(GetIntent(typeof(TextGeneratorActivity), false));
                    break;
                default:
                    // An unknown name is reported with the name itself as the actual value.
                    throw new ArgumentOutOfRangeException(nameof(screen), screen, null);
            }
        }

        /// <summary>
        /// Caches no parameters and knows only the two screens that can be the first screen.
        /// </summary>
        public override void ResetInitialScreen(string screen)
        {
            switch (screen)
            {
                case "Start":
                    // Passes true to GetIntent, where NavigateTo passes false for the same screen.
                    context.StartActivity(GetIntent(typeof(StartActivity), true));
                    break;
                case "Main":
                    context.StartActivity(GetIntent(typeof(NotebooksActivity), true));
                    break;
                default:
                    throw new ArgumentOutOfRangeException(nameof(screen), screen, null);
            }
        }
    }
}
