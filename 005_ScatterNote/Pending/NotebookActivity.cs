// Not part of the app: holds NotebookActivity's place for DroidRouter until the board's NotebookActivity
// (src/Android/Activities/NotebookActivity.cs) joins the build; delete this file then.
using Android.App;

namespace ScatterNote.Droid.Activities
{
    public class NotebookActivity : Activity
    {
    }
}
