// Stand-in for Mono.Android's Java peers: Java.Lang.Object's JNI side (handles, GetObject through the type
// registrations), and the Java.Lang, Java.IO and Java.Util types the LeakCanary bindings name.
using System;
using System.Collections.Generic;
using System.Reflection;
using Android.Runtime;
using Java.Interop;

namespace Java.Lang
{
    public partial class Object : IJavaObject
    {
        static readonly Dictionary<IntPtr, IJavaObject> peers = new Dictionary<IntPtr, IJavaObject>();

        protected virtual IntPtr ThresholdClass => IntPtr.Zero;

        protected virtual Type ThresholdType => GetType();

        /// <summary>
        /// The transfer is ignored and the handle is kept as given; Mono.Android makes it a global
        /// reference and releases a local one that was passed in.
        /// </summary>
        protected void SetHandle(IntPtr value, JniHandleOwnership transfer)
        {
            Handle = value;
            peers[value] = this;
        }

        public static T GetObject<T>(IntPtr handle, JniHandleOwnership transfer) where T : class, IJavaObject =>
            (T)GetObject(handle, transfer, typeof(T));

        public static T GetObject<T>(IntPtr jnienv, IntPtr handle, JniHandleOwnership transfer) where T : class, IJavaObject =>
            GetObject<T>(handle, transfer);

        // The C# peer of a Java object: the one made before, else the type its Java class is registered to (when it
        // is a T), an interface's invoker (named by its Register attribute) or an abstract class's "...Invoker".
        internal static IJavaObject GetObject(IntPtr handle, JniHandleOwnership transfer, Type type)
        {
            if (handle == IntPtr.Zero)
                return null;
            if (peers.TryGetValue(handle, out var peer) && type.IsInstanceOfType(peer))
                return peer;
            var bound = TypeManager.GetJavaToManagedType(JNIEnv.GetClassName(handle));
            if (bound != null && type.IsAssignableFrom(bound))
                type = bound;
            var invoker = type.IsInterface ? type.GetCustomAttribute<RegisterAttribute>()?.Connector : type.IsAbstract ? type.FullName + "Invoker" : null;
            var made = invoker == null ? (type.IsAbstract ? null : type) : type.Assembly.GetType(invoker);
            if (made == null)
                throw new InvalidCastException($"No C# peer type for Java class {JNIEnv.GetClassNameFromInstance(handle)} as {type}");
            peer = (IJavaObject)Activator.CreateInstance(made, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic,
                null, new object[] { handle, transfer }, null);
            peers[handle] = peer;
            return peer;
        }
    }

    public abstract class Enum : Object
    {
        protected Enum(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }
    }

    public sealed class Class : Object
    {
        public Class(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }
    }

    // A Java exception as .NET sees it; a failing call into the absent Java library throws one.
    public class Throwable : Exception, IJavaObject
    {
        public Throwable(string message) : base(message)
        {
        }

        public Throwable(IntPtr javaReference, JniHandleOwnership transfer) => Handle = javaReference;

        public IntPtr Handle { get; private set; }

        public void Dispose() => Handle = IntPtr.Zero;
    }
}

namespace Java.IO
{
    public interface ISerializable : IJavaObject
    {
    }

    public interface IFilenameFilter : IJavaObject
    {
    }

    public class File : Java.Lang.Object, ISerializable
    {
        public File(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }
    }
}

namespace Java.Util
{
    public abstract class EnumSet : Java.Lang.Object
    {
        protected EnumSet(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }
    }
}
