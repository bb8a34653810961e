/*
 * Tests the sign-in form's validation and navigation, the help intro's slide sequence,
 * BootStrapper's handling of a module that throws, and the busy counter. Each test runs on a fresh
 * container whose router records resets and navigations.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MobileCore.Core.Container;
using MobileCore.Core.Helpers;
using MobileCore.Core.Services;
using MobileCore.Core.ViewModels;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ScatterNote.Tests
{
    /// <summary>The sign-in and help view models and their busy state, on a router that records where they go.</summary>
    public class LoginTests
    {
        readonly Fakes.Router router = new Fakes.Router();

        public LoginTests()
        {
            Fakes.Container(new MemAuthService(), router);
        }

        [Theory]
        [InlineData("", "secret", "Email address is a required field", false)]
        [InlineData("frodo@shire", "secret", "Email address is invalid", false)]
        [InlineData("frodo@shire.me", "", "", true)]
        [InlineData("frodo@shire.me", "secret", "", false)]
        public void SignInValidatesTheForm(string email, string password, string emailError, bool passwordError)
        {
            var login = DependencyContainer.Get<LoginViewModel>();
            login.EmailAddress = email;
            login.Password = password;

            login.SignInTapEventHandler();

            Assert.Equal(emailError, login.EmailErrorMessage);
            Assert.Equal(passwordError, login.PasswordHasError);
            // Navigation resets to Main only when the row expects neither an email error nor a
            // password error.
            Assert.Equal(emailError == "" && !passwordError, router.Reset.Contains("Main"));
        }

        [Fact]
        public void HelpMovesToTheLastSlideThenLeaves()
        {
            var intro = DependencyContainer.Get<ScatterNote.Core.ViewModels.Help.IntroViewModel>();
            // Three NextSlide calls reach the last slide without navigating; the fourth call
            // leaves for Login, and CurrentSlide stays at 3.
            for (var i = 0; i < 3; i++)
            {
                Assert.False(intro.IsLastSlide);
                intro.NextSlide();
            }
            Assert.Equal((true, "AI Writing Assistant", "intro_slide6"), (intro.IsLastSlide, intro.Title, intro.Image));
            Assert.Empty(router.Navigated);

            intro.NextSlide();
            Assert.Equal((3, "Login"), (intro.CurrentSlide, router.Navigated.Single()));
        }

        [Fact]
        public void AModuleThatFailsToLoadStopsTheBuildWithItsOwnError()
        {
            // The module's own exception comes out of Initialize with its type and message
            // unchanged.
            var error = Assert.Throws<InvalidOperationException>(() => BootStrapper.Initialize(new List<IBaseContainerModule> { new Unloadable() }, "ScatterNote"));
            Assert.Equal("no settings", error.Message);
        }

        class Unloadable : BaseContainerModule
        {
            public override void Load() => throw new InvalidOperationException("no settings");
        }

        [Fact]
        public void BusyStaysUntilTheLastOperationEnds()
        {
            var login = DependencyContainer.Get<LoginViewModel>();
            var outer = new Busy(login);
            // Busy counts nested operations: when the inner one ends, IsBusy stays true. Disposing
            // outer twice still leaves OperationCounter at 0, not below it.
            using (new Busy(login))
                Assert.True(login.IsBusy);
            Assert.True(login.IsBusy);
            outer.Dispose();
            outer.Dispose();
            Assert.False(login.IsBusy);
            Assert.Equal(0, login.OperationCounter);
        }
    }
}
