// Stand-in for Android.OS on the stand-in device.
namespace Android.OS
{
    public class Bundle
    {
    }
}
