using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using MobileCore.Core.Container;
using MobileCore.Core.Helpers;
using MobileCore.Core.Routing;
using MobileCore.Core.Services.Interfaces;
using MobileCore.Data;
using ScatterNote.Core.Services;

namespace ScatterNote.Tests
{
    /// <summary>Test doubles for the parts a test leaves out, and the container they go in.</summary>
    public static class Fakes
    {
        /// <summary>MobileCore's container with the app's names, the given auth and router.</summary>
        public static void Container(IAuthService auth, IRouter router)
        {
            BootStrapper.Initialize(new List<IBaseContainerModule> { new ContainerModule(new AppNameService()) }, "ScatterNote");
            DependencyContainer.BindInstance(auth);
            DependencyContainer.BindInstance(router);
        }

        public class Router : IRouter
        {
            public List<string> Reset { get; } = new List<string>();
            public List<string> Navigated { get; } = new List<string>();

            public void NavigateTo(string screenName, IScreenPresentationHandler presenter = null, IParameters parameters = null, NavigationType navigationType = NavigationType.Undefined)
            {
                // Parameters are cached as a real navigation would, so the view model resolved
                // next can read them.
                parameters?.AddToCache();
                Navigated.Add(screenName);
            }

            /// <summary>
            /// Always "Start", whatever was reset, so tests that need another initial screen read
            /// Reset.
            /// </summary>
            public string GetInitialScreen() => "Start";
            public void ResetInitialScreen(string screenName) => Reset.Add(screenName);
            /// <summary>
            /// Dismissing runs the completion at once.
            /// </summary>
            public void DismissScreen(IScreenPresentationHandler presenter = null, Action completedAction = null) => completedAction?.Invoke();
        }

        public class Errors : IErrorService
        {
            public List<Exception> Reported { get; } = new List<Exception>();
            public void ReportError(Exception ex) => Reported.Add(ex);
        }

        /// <summary>Billing that answers unpaid.</summary>
        public class Unpaid : ISubscriptionService
        {
            /// <summary>
            /// No purchase and no dates, which the account settings screen shows as "N/A".
            /// </summary>
            public bool HasSubscription => false;
            public DateTime? PurchaseDate => null;
            public DateTime? ExpirationDate => null;
            public event EventHandler<SkusEventArgs> SkusReceived;
            public Task<bool> CheckSubscription() => Task.FromResult(false);
            public Task GetAvailableSkus() => Task.CompletedTask;
            public Task<bool> Purchase(string id) => Task.FromResult(false);
        }
    }

    static class TestDevice
    {
        /// <summary>Every test run gets a fresh data folder for the stand-in device (its HOME).</summary>
        [ModuleInitializer]
        internal static void UseFreshDataFolder()
        {
            var folder = Path.Combine(Path.GetTempPath(), "scatternote-tests-" + Guid.NewGuid().ToString("N"));
            // .NET finds the Personal folder (the app's data folder) as HOME/Documents, and only where it exists
            Directory.CreateDirectory(Path.Combine(folder, "Documents"));
            Environment.SetEnvironmentVariable("HOME", folder);
        }
    }
}
