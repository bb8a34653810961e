// Stand-in for Android.OS (Mono.Android): bundles and window tokens.
namespace Android.OS
{
    public class Bundle : Java.Lang.Object
    {
    }

    public class PersistableBundle : Java.Lang.Object
    {
    }

    public interface IBinder
    {
    }
}
