using System.Collections.Generic;
using MobileCore.Core.Container;
using MobileCore.Core.Helpers;
using MobileCore.Core.Routing;
using MobileCore.Core.Services;
using MobileCore.Core.Services.Interfaces;
using MobileCore.Core.ViewModels;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ScatterNote.Tests
{
    public class LoginTests
    {
        readonly Fakes.Router router = new Fakes.Router();

        public LoginTests()
        {
            BootStrapper.Initialize(new List<IBaseContainerModule> { new ContainerModule(new Fakes.AppNames()) }, "ScatterNote");
            DependencyContainer.BindInstance<IAuthService>(new MemAuthService());
            DependencyContainer.BindInstance<IRouter>(router);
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
            Assert.Equal(emailError == "" && !passwordError, router.Reset.Contains("Main"));
        }

        [Fact]
        public void BusyStaysUntilTheLastOperationEnds()
        {
            var login = DependencyContainer.Get<LoginViewModel>();
            var outer = new Busy(login);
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
