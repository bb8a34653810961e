/*
 * Intro help screen that fills four slides and, on exit, routes to the "Login" screen before the
 * base exit runs.
 */
using System;
using MobileCore.Core.Container;
using MobileCore.Core.Routing;

namespace ScatterNote.Core.ViewModels.Help
{
    public class IntroViewModel : ScatterNoteHelpViewModel
    {
        /// <summary>
        /// Resolved from the container on every access; whether the same instance comes back
        /// depends on how it is registered.
        /// </summary>
        public static IntroViewModel Instance => DependencyContainer.Get<IntroViewModel>();

        /// <summary>
        /// Slides appear in this order; color4 is not used here.
        /// </summary>
        protected override void AddSlides()
        {
            AddSlide(color1, "intro_slide0", "Welcome to ScatterNote!", "The idea management app for connected thought!");
            AddSlide(color2, "intro_slide1", "Organize Your Projects", "Create notebooks to keep your projects separated.");
            AddSlide(color3, "intro_slide2", "Connect Your Thoughts", "Describe how notes are connected to explore the relationships between ideas.");
            AddSlide(color5, "intro_slide6", "AI Writing Assistant", "Let your AI assistant connect-the-dots to summarize and further expand your ideas!");
        }

        /// <summary>
        /// Login navigation is requested before completedAction is handed to the base exit.
        /// </summary>
        public override void ExitScreen(Action completedAction = null)
        {
            router.NavigateTo("Login", ScreenPresentationHandler, null);
            base.ExitScreen(completedAction);
        }
    }
}
