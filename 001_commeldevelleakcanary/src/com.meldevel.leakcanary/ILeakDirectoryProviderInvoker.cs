/*
 * Wraps a Java object that implements the directory interface so .NET code can call it, and
 * supplies the static callbacks that let Java call a .NET implementation. For outgoing calls, it
 * looks up a JNI method ID on the object's own runtime class, caches it, and invokes it through
 * the object's handle. Incoming calls arrive at the n_ methods, which find the .NET object for the
 * Java handle and forward the call to it.
 */
using System;
using System.Collections.Generic;
using Android.Runtime;

namespace Square.LeakCanary {
	[global::Android.Runtime.RegisterAttribute("com/meldevel/leakcanary/LeakDirectoryProvider", DoNotGenerateAcw=true)]
	internal class ILeakDirectoryProviderInvoker : global::Java.Lang.Object, Square.LeakCanary.ILeakDirectoryProvider {

		/// <summary>
		/// Resolved once when the type is initialized, and used only by Validate to check
		/// instances.
		/// </summary>
		static IntPtr java_class_ref = JNIEnv.FindClass ("com/meldevel/leakcanary/LeakDirectoryProvider");

		/// <summary>
		/// Global reference to the wrapped object's runtime class, owned by this instance and
		/// released in Dispose.
		/// </summary>
		IntPtr class_ref;

		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		protected override global::System.Type ThresholdType {
			get { return typeof (ILeakDirectoryProviderInvoker); }
		}

		public static new ILeakDirectoryProvider GetObject (IntPtr handle, JniHandleOwnership transfer)
		{
			return global::Java.Lang.Object.GetObject<ILeakDirectoryProvider> (handle, transfer);
		}

		/// <summary>
		/// Runs before the base constructor stores the handle, so a Java object that does not
		/// implement the interface is rejected with InvalidCastException instead of being wrapped.
		/// </summary>
		static IntPtr Validate (IntPtr handle)
		{
			if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
				throw new InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
							JNIEnv.GetClassNameFromInstance (handle), "com.meldevel.leakcanary.LeakDirectoryProvider"));
			return handle;
		}

		protected override void Dispose (bool disposing)
		{
			// Zeroing the field after deletion means a second Dispose finds nothing to delete.
			if (this.class_ref != IntPtr.Zero)
				JNIEnv.DeleteGlobalRef (this.class_ref);
			this.class_ref = IntPtr.Zero;
			base.Dispose (disposing);
		}

		public ILeakDirectoryProviderInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
		{
			// GetObjectClass returns a local reference that does not outlive the current native
			// frame, so it is promoted to a global reference and the local one is freed.
			IntPtr local_ref = JNIEnv.GetObjectClass (((global::Java.Lang.Object) this).Handle);
			this.class_ref = JNIEnv.NewGlobalRef (local_ref);
			JNIEnv.DeleteLocalRef (local_ref);
		}

		static Delegate cb_clearLeakDirectory;
#pragma warning disable 0169
		/// <summary>
		/// Builds the JNI-callable delegate on first use and returns the same one afterwards.
		/// </summary>
		static Delegate GetClearLeakDirectoryHandler ()
		{
			if (cb_clearLeakDirectory == null)
				cb_clearLeakDirectory = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_ClearLeakDirectory);
			return cb_clearLeakDirectory;
		}

		static void n_ClearLeakDirectory (IntPtr jnienv, IntPtr native__this)
		{
			// DoNotTransfer is used because the handle belongs to the Java caller, so the wrapper
			// must not free it.
			Square.LeakCanary.ILeakDirectoryProvider __this = global::Java.Lang.Object.GetObject<Square.LeakCanary.ILeakDirectoryProvider> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.ClearLeakDirectory ();
		}
#pragma warning restore 0169

		/// <summary>
		/// Cached per instance, not statically, because it is looked up on this instance's
		/// class_ref rather than on the interface class.
		/// </summary>
		IntPtr id_clearLeakDirectory;
		public void ClearLeakDirectory ()
		{
			if (id_clearLeakDirectory == IntPtr.Zero)
				id_clearLeakDirectory = JNIEnv.GetMethodID (class_ref, "clearLeakDirectory", "()V");
			JNIEnv.CallVoidMethod  (((global::Java.Lang.Object) this).Handle, id_clearLeakDirectory);
		}

		static Delegate cb_listFiles_Ljava_io_FilenameFilter_;
#pragma warning disable 0169
		static Delegate GetListFiles_Ljava_io_FilenameFilter_Handler ()
		{
			if (cb_listFiles_Ljava_io_FilenameFilter_ == null)
				cb_listFiles_Ljava_io_FilenameFilter_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, IntPtr>) n_ListFiles_Ljava_io_FilenameFilter_);
			return cb_listFiles_Ljava_io_FilenameFilter_;
		}

		static IntPtr n_ListFiles_Ljava_io_FilenameFilter_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			Square.LeakCanary.ILeakDirectoryProvider __this = global::Java.Lang.Object.GetObject<Square.LeakCanary.ILeakDirectoryProvider> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			Java.IO.IFilenameFilter p0 = global::Java.Lang.Object.GetObject<Java.IO.IFilenameFilter> (native_p0, JniHandleOwnership.DoNotTransfer);
			// The .NET list is turned into a new local JNI reference, which Java receives as the
			// return value.
			return JavaList<Java.IO.File>.ToLocalJniHandle (__this.ListFiles (p0));
		}
#pragma warning restore 0169

		IntPtr id_listFiles_Ljava_io_FilenameFilter_;
		public unsafe global::System.Collections.Generic.IList<Java.IO.File> ListFiles (Java.IO.IFilenameFilter p0)
		{
			if (id_listFiles_Ljava_io_FilenameFilter_ == IntPtr.Zero)
				id_listFiles_Ljava_io_FilenameFilter_ = JNIEnv.GetMethodID (class_ref, "listFiles", "(Ljava/io/FilenameFilter;)Ljava/util/List;");
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0);
			// TransferLocalRef hands the returned local reference to the list wrapper, so the
			// wrapper takes ownership of it and this method must not delete it.
			return JavaList<Java.IO.File>.FromJniHandle (JNIEnv.CallObjectMethod  (((global::Java.Lang.Object) this).Handle, id_listFiles_Ljava_io_FilenameFilter_, __args), JniHandleOwnership.TransferLocalRef);
		}

		static Delegate cb_newHeapDumpFile;
#pragma warning disable 0169
		static Delegate GetNewHeapDumpFileHandler ()
		{
			if (cb_newHeapDumpFile == null)
				cb_newHeapDumpFile = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_NewHeapDumpFile);
			return cb_newHeapDumpFile;
		}

		static IntPtr n_NewHeapDumpFile (IntPtr jnienv, IntPtr native__this)
		{
			Square.LeakCanary.ILeakDirectoryProvider __this = global::Java.Lang.Object.GetObject<Square.LeakCanary.ILeakDirectoryProvider> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.NewHeapDumpFile ());
		}
#pragma warning restore 0169

		IntPtr id_newHeapDumpFile;
		public Java.IO.File NewHeapDumpFile ()
		{
			if (id_newHeapDumpFile == IntPtr.Zero)
				id_newHeapDumpFile = JNIEnv.GetMethodID (class_ref, "newHeapDumpFile", "()Ljava/io/File;");
			return global::Java.Lang.Object.GetObject<Java.IO.File> (JNIEnv.CallObjectMethod  (((global::Java.Lang.Object) this).Handle, id_newHeapDumpFile), JniHandleOwnership.TransferLocalRef);
		}

	}
}
