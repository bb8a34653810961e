/*
 * Binds a Java interface whose run method returns a RetryableResult, and lets calls cross JNI
 * either way. The invoker validates the incoming handle and keeps the object's class as a global
 * reference. Run resolves the Java method ID lazily, and n_Run serves Java callers by running the
 * managed Run and returning a local handle.
 */
using System;
using Android.Runtime;

namespace Square.LeakCanary {
	[global::Android.Runtime.Register ("com/squareup/leakcanary/Retryable", "", "Square.LeakCanary.IRetryableInvoker")]
	public interface IRetryable : IJavaObject {

		[Register ("run", "()Lcom/squareup/leakcanary/Retryable$Result;", "GetRunHandler:Square.LeakCanary.IRetryableInvoker, LeakCanary.Watcher")]
		RetryableResult Run ();
	}

	[global::Android.Runtime.Register ("com/squareup/leakcanary/Retryable", DoNotGenerateAcw=true)]
	internal class IRetryableInvoker : global::Java.Lang.Object, IRetryable {

		/// <summary>
		/// Class reference looked up once for the type and used only to check instances.
		/// </summary>
		static IntPtr java_class_ref = JNIEnv.FindClass ("com/squareup/leakcanary/Retryable");

		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		protected override global::System.Type ThresholdType {
			get { return typeof (IRetryableInvoker); }
		}

		/// <summary>
		/// Per-instance global class reference; it is zero before construction completes and again
		/// after Dispose.
		/// </summary>
		IntPtr class_ref;

		public static new IRetryable GetObject (IntPtr handle, JniHandleOwnership transfer)
		{
			return global::Java.Lang.Object.GetObject<Square.LeakCanary.IRetryable> (handle, transfer);
		}

		static IntPtr Validate (IntPtr handle)
		{
			if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
				throw new InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
						JNIEnv.GetClassNameFromInstance (handle), "com.squareup.leakcanary.Retryable"));
			return handle;
		}

		protected override void Dispose (bool disposing)
		{
			// Deleting only when non-zero and then zeroing keeps a second Dispose call from
			// freeing the reference twice.
			if (this.class_ref != IntPtr.Zero)
				JNIEnv.DeleteGlobalRef (this.class_ref);
			this.class_ref = IntPtr.Zero;
			base.Dispose (disposing);
		}

		public IRetryableInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
		{
			IntPtr local_ref = JNIEnv.GetObjectClass (Handle);
			this.class_ref = JNIEnv.NewGlobalRef (local_ref);
			JNIEnv.DeleteLocalRef (local_ref);
		}

		static Delegate cb_run;
#pragma warning disable 0169
		static Delegate GetRunHandler ()
		{
			// The delegate is created on first request and then reused by every later caller.
			if (cb_run == null)
				cb_run = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_Run);
			return cb_run;
		}

		static IntPtr n_Run (IntPtr jnienv, IntPtr native__this)
		{
			// DoNotTransfer leaves the caller's reference alone, because the wrapper only borrows
			// it.
			global::Square.LeakCanary.IRetryable __this = global::Java.Lang.Object.GetObject<global::Square.LeakCanary.IRetryable> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.Run ());
		}
#pragma warning restore 0169

		IntPtr id_run;
		public global::Square.LeakCanary.RetryableResult Run ()
		{
			// The signature string must match the Java method exactly, or GetMethodID finds
			// nothing.
			if (id_run == IntPtr.Zero)
				id_run = JNIEnv.GetMethodID (class_ref, "run", "()Lcom/squareup/leakcanary/Retryable$Result;");
			return global::Java.Lang.Object.GetObject<Square.LeakCanary.RetryableResult> (JNIEnv.CallObjectMethod (Handle, id_run), JniHandleOwnership.TransferLocalRef);
		}

	}
}
