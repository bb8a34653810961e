namespace ScatterNote.Core
{
    /// <summary>The screens name MobileCore's resources as Core.Resource; the app's Resource holds MobileCore's names with the same ids.</summary>
    public class Resource : ScatterNote.Droid.Resource
    {
    }
}
