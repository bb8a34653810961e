/*
 * Queues actions onto the UI thread through Xamarin.Essentials MainThread, without waiting for
 * them to run.
 */
using Android.OS;
using MobileCore.Core.Services.Interfaces;
using System;
using Xamarin.Essentials;

namespace MobileCore.Core.Services
{
    public class MainThreadService : IMainThreadService
    {
        public void BeginInvokeOnMainThread(Action action) => MainThread.BeginInvokeOnMainThread(action);

    }
}
