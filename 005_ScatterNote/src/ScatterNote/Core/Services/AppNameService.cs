/*
 * Supplies the fixed app name and legal page addresses to shared code through IAppNameService.
 */
using MobileCore.Core.Services.Interfaces;

namespace ScatterNote.Core.Services
{
    public class AppNameService : IAppNameService
    {
        public string AppName => "ScatterNote";
        public string Terms => "https://www.notes-app.example/terms/";
        public string PrivacyPolicy => "https://www.notes-app.example/privacypolicy/";
    }
}
