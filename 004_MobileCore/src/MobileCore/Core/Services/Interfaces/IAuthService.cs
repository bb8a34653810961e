/*
 * Authentication with email and password or Google, plus account creation, password reset and
 * logout. It exposes the current user id and login state, and raises events on login and logout.
 * Login takes an alert handler so it can show alerts.
 */
using System;
using System.Threading.Tasks;
using MobileCore.Core.Container;

namespace MobileCore.Core.Services.Interfaces
{
    public interface IAuthService
    {
        string UserId { get; }
        bool IsLoggedIn { get; }
        event EventHandler OnLoggedIn;
        event EventHandler OnLoggedOut;
        Task GoogleLogin();
        Task OnGoogleLogin(string token);
        Task Login(string email, string password, IAlertHandler alertHandler);
        Task CreateAccount(string email, string password);
        Task ForgotPassword(string email);
        void Logout();
    }
}
