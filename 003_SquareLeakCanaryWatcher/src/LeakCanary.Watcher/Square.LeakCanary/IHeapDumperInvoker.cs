/*
 * Connects C# to a Java heap-dumper over JNI in both directions. Calls from C# go through the
 * invoker, which wraps a Java handle, checks its type on construction and keeps a global reference
 * to the object's class. Calls from Java go through GetDumpHeapHandler, whose delegate forwards to
 * the managed DumpHeap.
 */
using System;
using Android.Runtime;

namespace Square.LeakCanary {
	[global::Android.Runtime.Register ("com/squareup/leakcanary/HeapDumper", "", "Square.LeakCanary.IHeapDumperInvoker")]
	public interface IHeapDumper : IJavaObject {

		[Register ("dumpHeap", "()Ljava/io/File;", "GetDumpHeapHandler:Square.LeakCanary.IHeapDumperInvoker, LeakCanary.Watcher")]
		Java.IO.File DumpHeap ();
	}

	[global::Android.Runtime.Register ("com/squareup/leakcanary/HeapDumper", DoNotGenerateAcw=true)]
	internal class IHeapDumperInvoker : global::Java.Lang.Object, IHeapDumper {

		/// <summary>
		/// Resolved once for the whole type; Validate uses it for the instance check.
		/// </summary>
		static IntPtr java_class_ref = JNIEnv.FindClass ("com/squareup/leakcanary/HeapDumper");

		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		protected override global::System.Type ThresholdType {
			get { return typeof (IHeapDumperInvoker); }
		}

		/// <summary>
		/// Global reference to the wrapped object's runtime class, released in Dispose.
		/// ThresholdClass and the method-ID lookup in DumpHeap both use it.
		/// </summary>
		IntPtr class_ref;

		public static new IHeapDumper GetObject (IntPtr handle, JniHandleOwnership transfer)
		{
			return global::Java.Lang.Object.GetObject<Square.LeakCanary.IHeapDumper> (handle, transfer);
		}

		static IntPtr Validate (IntPtr handle)
		{
			// The check runs inside the base-constructor argument, so an object of the wrong type
			// is rejected before it is wrapped.
			if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
				throw new InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
						JNIEnv.GetClassNameFromInstance (handle), "com.squareup.leakcanary.HeapDumper"));
			return handle;
		}

		protected override void Dispose (bool disposing)
		{
			if (this.class_ref != IntPtr.Zero)
				JNIEnv.DeleteGlobalRef (this.class_ref);
			this.class_ref = IntPtr.Zero;
			base.Dispose (disposing);
		}

		public IHeapDumperInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
		{
			IntPtr local_ref = JNIEnv.GetObjectClass (Handle);
			// The local class reference becomes global so it outlives this call, then the local
			// one is freed.
			this.class_ref = JNIEnv.NewGlobalRef (local_ref);
			JNIEnv.DeleteLocalRef (local_ref);
		}

		static Delegate cb_dumpHeap;
#pragma warning disable 0169
		static Delegate GetDumpHeapHandler ()
		{
			if (cb_dumpHeap == null)
				cb_dumpHeap = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_DumpHeap);
			return cb_dumpHeap;
		}

		static IntPtr n_DumpHeap (IntPtr jnienv, IntPtr native__this)
		{
			global::Square.LeakCanary.IHeapDumper __this = global::Java.Lang.Object.GetObject<global::Square.LeakCanary.IHeapDumper> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.DumpHeap ());
		}
#pragma warning restore 0169

		IntPtr id_dumpHeap;
		public global::Java.IO.File DumpHeap ()
		{
			// The method ID is cached per instance; IntPtr.Zero means it has not been looked up
			// yet.
			if (id_dumpHeap == IntPtr.Zero)
				id_dumpHeap = JNIEnv.GetMethodID (class_ref, "dumpHeap", "()Ljava/io/File;");
			// TransferLocalRef gives the returned local reference to the new File wrapper.
			return global::Java.Lang.Object.GetObject<Java.IO.File> (JNIEnv.CallObjectMethod (Handle, id_dumpHeap), JniHandleOwnership.TransferLocalRef);
		}

	}
}
