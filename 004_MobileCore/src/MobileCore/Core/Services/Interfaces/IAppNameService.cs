/*
 * Supplies the app name and its terms and privacy policy strings.
 */
namespace MobileCore.Core.Services.Interfaces
{
    public interface IAppNameService {
        string AppName { get; }
        string Terms { get; }
        string PrivacyPolicy { get; }
    }
}
