// Stand-in for Google sign-in (Plugin.GoogleClient), a sign-in service not rebuilt here.
namespace Plugin.GoogleClient.Shared
{
    public class GoogleUser
    {
        public string Id { get; set; }
        public string Email { get; set; }
        public string IdToken { get; set; }
    }
}
