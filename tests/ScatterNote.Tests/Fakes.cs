using System;
using System.Collections.Generic;
using MobileCore.Core.Routing;
using MobileCore.Core.Services.Interfaces;

namespace ScatterNote.Tests
{
    /// <summary>Test doubles for the parts a test leaves out.</summary>
    public static class Fakes
    {
        public class AppNames : IAppNameService
        {
            public string AppName => "ScatterNote";
            public string Terms => "https://terms";
            public string PrivacyPolicy => "https://privacy";
        }

        public class Router : IRouter
        {
            public List<string> Reset { get; } = new List<string>();
            public List<string> Navigated { get; } = new List<string>();

            public void NavigateTo(string screenName, IScreenPresentationHandler presenter = null, IParameters parameters = null, NavigationType navigationType = NavigationType.Undefined)
            {
                parameters?.AddToCache();
                Navigated.Add(screenName);
            }

            public string GetInitialScreen() => "Start";
            public void ResetInitialScreen(string screenName) => Reset.Add(screenName);
            public void DismissScreen(IScreenPresentationHandler presenter = null, Action completedAction = null) => completedAction?.Invoke();
        }
    }
}

namespace ScatterNote.Tests
{
    static class TestDevice
    {
        /// <summary>Every test run gets a fresh data folder for the stand-in device (its HOME).</summary>
        [System.Runtime.CompilerServices.ModuleInitializer]
        internal static void UseFreshDataFolder()
        {
            var folder = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "scatternote-tests-" + Guid.NewGuid().ToString("N"));
            System.IO.Directory.CreateDirectory(folder);
            Environment.SetEnvironmentVariable("HOME", folder);
        }
    }
}
