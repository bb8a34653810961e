/*
 * Screen names used as routing keys, one string constant per screen, including help screens for
 * notebooks, a notebook, a note and the text generator. Most values match their field names, but
 * Notebooks holds "Main", so anything that matches on the string must use "Main".
 */
namespace ScatterNote.Core.Routing
{
    public static class Screen
    {
        public const string Start = "Start";
        public const string Notebooks = "Main";
        public const string Notebook = "Notebook";
        public const string Note = "Note";
        public const string Connection = "Connection";
        public const string Intro = "Intro";
        public const string CreateAccount = "CreateAccount";
        public const string ForgotPassword = "ForgotPassword";
        public const string Login = "Login";
        public const string Subscription = "Subscription";
        public const string AccountSettings = "AccountSettings";
        public const string TextGenerator = "TextGenerator";
        public const string NotebooksHelp = "NotebooksHelp";
        public const string NotebookHelp = "NotebookHelp";
        public const string NoteHelp = "NoteHelp";
        public const string TextGeneratorHelp = "TextGeneratorHelp";
    }
}
