/*
 * Shows and hides the shared AndHUD progress overlay over one activity, with Spinning acting as a
 * toggle that calls Show or Dismiss only when the requested state differs from the stored one.
 */
using Android.App;
using Android.Content;
using AndroidHUD;

namespace MobileCore.Droid.Controls
{
    public class LoadingSpinner
    {
        /// <summary>
        /// Tracks only changes made through Spinning; calling Show or Dismiss directly leaves it
        /// untouched.
        /// </summary>
        private bool _spinning = false;

        private Activity Activity { get; set; }

        public bool Spinning
        {
            get
            {
                return _spinning;
            }
            set
            {
                if (_spinning != value)
                {
                    if (value)
                    {
                        Show();
                    }
                    else
                    {
                        Dismiss();
                    }
                }
                _spinning = value;
            }
        }

        public LoadingSpinner(Activity activity)
        {
            this.Activity = activity;
        }

        public void Show()
        {
            AndHUD.Shared.Show(this.Activity);
        }

        public void Dismiss()
        {
            AndHUD.Shared.Dismiss(this.Activity);
        }
    }
}
