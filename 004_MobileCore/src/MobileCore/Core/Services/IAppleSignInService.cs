/*
 * Sign in with Apple: whether it is available, the credential state for a given user id, and a
 * sign-in that returns an account.
 */
using System.Threading.Tasks;
using MobileCore.Core.Container;

namespace MobileCore.Core.Services
{
    public enum AppleSignInCredentialState
    {
        Authorized,
        Revoked,
        NotFound,
        Unknown
    }

    public interface IAppleSignInService
    {
        bool IsAvailable { get; }
        Task<AppleSignInCredentialState> GetCredentialStateAsync(string userId);
        Task<AppleAccount> SignInAsync();
    }
}
