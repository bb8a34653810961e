/*
 * Launcher entry point, locked to portrait and kept out of the back stack. On every resume it
 * starts a background task that asks the router for the initial screen, resets navigation to it,
 * and finishes this activity.
 */
using System.Threading.Tasks;

using Android.App;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;

using MobileCore.Core.Container;
using MobileCore.Core.Routing;

namespace ScatterNote.Droid.Activities
{
    [Activity(Theme = "@style/SplashTheme", MainLauncher = true, ScreenOrientation = ScreenOrientation.Portrait, NoHistory = true)]
    public class SplashActivity : Activity
    {
        public override void OnCreate(Bundle savedInstanceState, PersistableBundle persistentState)
        {
            base.OnCreate(savedInstanceState, persistentState);
        }

        protected override void OnResume()
        {
            base.OnResume();

            // A Task created this way and then started runs on the default scheduler, so
            // StartMainActivity runs off the UI thread.
            var task = new Task(() => 
            {
                StartMainActivity();
            });

            task.Start();
        }

        private void StartMainActivity()
        {
            var router = DependencyContainer.Get<IRouter>();

            // Resets navigation to whatever screen the router reports as initial. Finish then
            // closes the splash, and NoHistory keeps it out of the back stack.
            router.ResetInitialScreen(router.GetInitialScreen());
           
            Finish();
        }
    }
}
