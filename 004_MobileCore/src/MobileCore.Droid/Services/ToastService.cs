/*
 * Shows a short toast with the message, posted to the main thread so any thread may call it. The
 * toast uses the context given at construction.
 */
using Android.Content;
using Android.Widget;
using MobileCore.Core.Services.Interfaces;
using Xamarin.Essentials;

namespace MobileCore.Droid.Services
{
    public class ToastService : IToastService
    {
        private readonly Context context;

        public ToastService(Context context)
        {
            this.context = context;
        }

        public void ShowToast(string message)
        {
            MainThread.BeginInvokeOnMainThread(() => Toast.MakeText(context, message, ToastLength.Short).Show());
        }
    }
}
