// Stand-in for the JNI runtime of Mono.Android (Android.Runtime.JNIEnv, JValue, JavaList, JNINativeWrapper and
// Java.Interop.TypeManager) that bound Java libraries call. There is no Java VM here: the runtime itself keeps
// class and member ids and each Java object's class, fields, string or list; a Java method has no code here.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;

namespace Android.Runtime
{
    public interface IJavaObject : IDisposable
    {
        IntPtr Handle { get; }
    }

    [StructLayout(LayoutKind.Explicit)]
    public struct JValue
    {
        [FieldOffset(0)] bool z;
        [FieldOffset(0)] long j;
        [FieldOffset(0)] IntPtr l;

        public JValue(bool value) : this() => z = value;
        public JValue(long value) : this() => j = value;
        public JValue(IntPtr value) : this() => l = value;
        public JValue(IJavaObject value) : this() => l = value?.Handle ?? IntPtr.Zero;
    }

    /// <summary>
    /// Returns the delegate itself, unlike Mono.Android, which wraps it so that an exception thrown
    /// in it is passed on to the Java side instead of escaping.
    /// </summary>
    public static class JNINativeWrapper
    {
        // The delegates the Java side would call back through; no Java side calls them here.
        public static Delegate CreateDelegate(Delegate dlg) => dlg;
    }

    /// <summary>
    /// Handles are ids of objects the runtime keeps for the whole run (references are not counted, so
    /// NewGlobalRef hands back the same handle and the Delete*Ref calls free nothing). A Java method, a Java
    /// constructor and a static field set by a class initialiser are the bound library's Java code: the
    /// library is absent, so those calls throw a Java.Lang.Throwable that says so.
    /// </summary>
    public static class JNIEnv
    {
        class JavaInstance
        {
            public string Class;
            public object Value;
            public readonly Dictionary<IntPtr, object> Fields = new Dictionary<IntPtr, object>();
        }

        static IntPtr next = (IntPtr)0x1000;
        static readonly Dictionary<string, IntPtr> ids = new Dictionary<string, IntPtr>();
        static readonly Dictionary<IntPtr, string> names = new Dictionary<IntPtr, string>();
        static readonly Dictionary<IntPtr, JavaInstance> objects = new Dictionary<IntPtr, JavaInstance>();

        static IntPtr Id(string name)
        {
            if (!ids.TryGetValue(name, out var id))
            {
                ids[name] = id = next += 1;
                names[id] = name;
            }
            return id;
        }

        static IntPtr New(string className, object value)
        {
            objects[next += 1] = new JavaInstance { Class = className, Value = value };
            return next;
        }

        static JavaInstance Instance(IntPtr handle) =>
            objects.TryGetValue(handle, out var o) ? o : throw new ArgumentException($"0x{handle:x} is not a Java object handle");

        static Exception Absent(string javaMember) =>
            new Java.Lang.Throwable($"{javaMember} is Java code of the LeakCanary library, which is absent here (there is no Android VM to run it)");

        public static IntPtr FindClass(string classname) => Id(classname);

        public static IntPtr FindClass(string classname, ref IntPtr cachedJniClassHandle) =>
            cachedJniClassHandle != IntPtr.Zero ? cachedJniClassHandle : cachedJniClassHandle = FindClass(classname);

        /// <summary>
        /// Any field or method name gets an id here, unlike JNI, which raises NoSuchFieldError or
        /// NoSuchMethodError for a member the class lacks; an unknown class handle throws
        /// KeyNotFoundException from names.
        /// </summary>
        public static IntPtr GetFieldID(IntPtr jclass, string name, string sig) => Id($"{names[jclass]}.{name}:{sig}");
        public static IntPtr GetStaticFieldID(IntPtr jclass, string name, string sig) => GetFieldID(jclass, name, sig);
        public static IntPtr GetMethodID(IntPtr jclass, string name, string sig) => Id($"{names[jclass]}.{name}{sig}");
        public static IntPtr GetStaticMethodID(IntPtr jclass, string name, string sig) => GetMethodID(jclass, name, sig);

        public static IntPtr AllocObject(string jniClassName) => New(jniClassName, null);
        public static IntPtr GetObjectClass(IntPtr jobject) => FindClass(Instance(jobject).Class);
        internal static string GetClassName(IntPtr jobject) => Instance(jobject).Class;
        public static string GetClassNameFromInstance(IntPtr jobject) => Instance(jobject).Class.Replace('/', '.');
        /// <summary>
        /// Only the exact class or java/lang/Object matches here, unlike JNI, which is also true
        /// for a superclass or an interface the object's class implements.
        /// </summary>
        public static bool IsInstanceOf(IntPtr jobject, IntPtr jclass) =>
            names[jclass] == "java/lang/Object" || Instance(jobject).Class == names[jclass];

        public static IntPtr NewGlobalRef(IntPtr jobject) => jobject;
        public static void DeleteGlobalRef(IntPtr jobject) { }
        public static void DeleteLocalRef(IntPtr jobject) { }
        public static IntPtr ToLocalJniHandle(IJavaObject value) => value?.Handle ?? IntPtr.Zero;

        static T Get<T>(IntPtr jobject, IntPtr jfieldID) => Instance(jobject).Fields.TryGetValue(jfieldID, out var v) ? (T)v : default;
        public static bool GetBooleanField(IntPtr jobject, IntPtr jfieldID) => Get<bool>(jobject, jfieldID);
        public static long GetLongField(IntPtr jobject, IntPtr jfieldID) => Get<long>(jobject, jfieldID);
        public static IntPtr GetObjectField(IntPtr jobject, IntPtr jfieldID) => Get<IntPtr>(jobject, jfieldID);
        public static void SetField(IntPtr jobject, IntPtr jfieldID, bool val) => Instance(jobject).Fields[jfieldID] = val;
        public static void SetField(IntPtr jobject, IntPtr jfieldID, long val) => Instance(jobject).Fields[jfieldID] = val;
        public static void SetField(IntPtr jobject, IntPtr jfieldID, IntPtr val) => Instance(jobject).Fields[jfieldID] = val;
        public static IntPtr GetStaticObjectField(IntPtr jclass, IntPtr jfieldID) => throw Absent(names[jfieldID]);

        public static IntPtr NewString(string text) => text == null ? IntPtr.Zero : New("java/lang/String", text);
        public static string GetString(IntPtr value, JniHandleOwnership transfer) => value == IntPtr.Zero ? null : (string)Instance(value).Value;

        // java.util.ArrayList and Java arrays: the element handles, in order.
        internal static IntPtr NewList(IEnumerable items) =>
            items == null ? IntPtr.Zero : New("java/util/ArrayList", items.Cast<object>().Select(item => item switch {
                null => IntPtr.Zero,
                string s => NewString(s),
                IJavaObject o => o.Handle,
                _ => throw new NotSupportedException($"{item.GetType()} is not a Java object"),
            }).ToList());

        internal static IEnumerable<object> Items(IntPtr list, Type elementType) =>
            ((List<IntPtr>)Instance(list).Value).Select(h => h == IntPtr.Zero ? null
                : Instance(h).Value is string s ? s : (object)Java.Lang.Object.GetObject(h, JniHandleOwnership.DoNotTransfer, elementType));

        public static Array GetArray(IntPtr array_ptr, JniHandleOwnership transfer, Type element_type)
        {
            if (array_ptr == IntPtr.Zero)
                return null;
            var items = Items(array_ptr, element_type).ToArray();
            var array = Array.CreateInstance(element_type, items.Length);
            Array.Copy(items, array, items.Length);
            return array;
        }

        public static IntPtr CallObjectMethod(IntPtr jobject, IntPtr jmethod) => throw Absent(names[jmethod]);
        public static unsafe IntPtr CallObjectMethod(IntPtr jobject, IntPtr jmethod, JValue* parms) => throw Absent(names[jmethod]);
        public static void CallVoidMethod(IntPtr jobject, IntPtr jmethod) => throw Absent(names[jmethod]);
        public static unsafe void CallVoidMethod(IntPtr jobject, IntPtr jmethod, JValue* parms) => throw Absent(names[jmethod]);
        public static bool CallBooleanMethod(IntPtr jobject, IntPtr jmethod) => throw Absent(names[jmethod]);
        public static IntPtr CallStaticObjectMethod(IntPtr jclass, IntPtr jmethod) => throw Absent(names[jmethod]);
        public static unsafe IntPtr CallStaticObjectMethod(IntPtr jclass, IntPtr jmethod, JValue* parms) => throw Absent(names[jmethod]);
        public static unsafe void CallStaticVoidMethod(IntPtr jclass, IntPtr jmethod, JValue* parms) => throw Absent(names[jmethod]);
        public static unsafe bool CallStaticBooleanMethod(IntPtr jclass, IntPtr jmethod, JValue* parms) => throw Absent(names[jmethod]);

        // A constructor: the object is allocated here, its Java constructor (<init>) is the library's code.
        public static unsafe IntPtr StartCreateInstance(Type type, string jniCtorSignature, JValue* constructorParameters) =>
            AllocObject(type.GetCustomAttribute<RegisterAttribute>(true)?.Name ?? type.FullName.Replace('.', '/'));
        public static unsafe IntPtr StartCreateInstance(IntPtr jclass, IntPtr constructorId, JValue* constructorParameters) =>
            AllocObject(names[jclass]);
        public static unsafe void FinishCreateInstance(IntPtr instance, string jniCtorSignature, JValue* constructorParameters) =>
            throw Absent($"{GetClassName(instance)}.<init>{jniCtorSignature}");
        public static unsafe void FinishCreateInstance(IntPtr instance, IntPtr jclass, IntPtr constructorId, JValue* constructorParameters) =>
            throw Absent(names[constructorId]);
    }

    public static class JavaList
    {
        /// <summary>
        /// Gives a .NET copy of the elements, unlike Mono.Android, whose JavaList wraps the Java
        /// list itself, so changes to the result do not reach the list behind the handle.
        /// </summary>
        public static IList FromJniHandle(IntPtr handle, JniHandleOwnership transfer) =>
            handle == IntPtr.Zero ? null : JNIEnv.Items(handle, typeof(Java.Lang.Object)).ToList();
        public static IntPtr ToLocalJniHandle(IList items) => JNIEnv.NewList(items);
    }

    public static class JavaList<T>
    {
        public static IList<T> FromJniHandle(IntPtr handle, JniHandleOwnership transfer) =>
            handle == IntPtr.Zero ? null : JNIEnv.Items(handle, typeof(T)).Cast<T>().ToList();
        public static IntPtr ToLocalJniHandle(IList<T> items) => JNIEnv.NewList(items);
    }
}

namespace Java.Interop
{
    public static class TypeManager
    {
        static readonly Dictionary<string, List<Converter<string, Type>>> lookups = new Dictionary<string, List<Converter<string, Type>>>();
        static readonly HashSet<Assembly> registered = new HashSet<Assembly>();

        public static void RegisterPackages(string[] packages, Converter<string, Type>[] lookup)
        {
            for (int i = 0; i < packages.Length; i++)
            {
                if (!lookups.TryGetValue(packages[i], out var list))
                    lookups[packages[i]] = list = new List<Converter<string, Type>>();
                list.Add(lookup[i]);
            }
        }

        // A mapping is "java/class/Name:CSharp.Type", a nested type written "Outer/Inner" (.NET's "Outer+Inner").
        public static string LookupTypeMapping(string[] mappings, string javaType) =>
            mappings.FirstOrDefault(m => m.StartsWith(javaType + ":", StringComparison.Ordinal))?.Substring(javaType.Length + 1).Replace('/', '+');

        /// <summary>The C# type bound to a Java class name. As on Android, each loaded binding assembly's
        /// Java.Interop.__TypeRegistrations registers its packages' lookups before the first lookup.</summary>
        public static Type GetJavaToManagedType(string className)
        {
            foreach (var assembly in AppDomain.CurrentDomain.GetAssemblies())
                if (registered.Add(assembly))
                    assembly.GetType("Java.Interop.__TypeRegistrations")?.GetMethod("RegisterPackages")?.Invoke(null, null);
            int slash = className.LastIndexOf('/');
            return slash > 0 && lookups.TryGetValue(className.Substring(0, slash), out var list)
                ? list.Select(lookup => lookup(className)).FirstOrDefault(type => type != null) : null;
        }
    }
}
