/*
 * Binds a Java executor interface that accepts an IRetryable, with calls crossing JNI either way.
 * C# callers use the invoker: Execute resolves the execute method ID against the stored class
 * reference once, packs the argument into a JValue array and makes a void call. Java callers reach
 * n_Execute through the cached delegate from
 * GetExecute_Lcom_squareup_leakcanary_Retryable_Handler. That method wraps both the receiver and
 * the argument before calling the managed Execute.
 */
using System;
using Android.Runtime;

namespace Square.LeakCanary {
	[global::Android.Runtime.Register ("com/squareup/leakcanary/WatchExecutor", "", "Square.LeakCanary.IWatchExecutorInvoker")]
	public interface IWatchExecutor : IJavaObject {
		[Register ("execute", "(Lcom/squareup/leakcanary/Retryable;)V", "GetExecute_Lcom_squareup_leakcanary_Retryable_Handler:Square.LeakCanary.IWatchExecutorInvoker, LeakCanary.Watcher")]
		void Execute (IRetryable p0);
	}

	[global::Android.Runtime.Register ("com/squareup/leakcanary/WatchExecutor", DoNotGenerateAcw=true)]
	internal class IWatchExecutorInvoker : global::Java.Lang.Object, IWatchExecutor {

		/// <summary>
		/// Found once for the type; used only to check instances in Validate.
		/// </summary>
		static IntPtr java_class_ref = JNIEnv.FindClass ("com/squareup/leakcanary/WatchExecutor");

		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		protected override global::System.Type ThresholdType {
			get { return typeof (IWatchExecutorInvoker); }
		}

		/// <summary>
		/// Global reference to the actual class of the wrapped object; the constructor sets it and
		/// Dispose frees it.
		/// </summary>
		IntPtr class_ref;

		public static new IWatchExecutor GetObject (IntPtr handle, JniHandleOwnership transfer)
		{
			return global::Java.Lang.Object.GetObject<Square.LeakCanary.IWatchExecutor> (handle, transfer);
		}

		static IntPtr Validate (IntPtr handle)
		{
			if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
				throw new InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
						JNIEnv.GetClassNameFromInstance (handle), "com.squareup.leakcanary.WatchExecutor"));
			return handle;
		}

		protected override void Dispose (bool disposing)
		{
			if (this.class_ref != IntPtr.Zero)
				JNIEnv.DeleteGlobalRef (this.class_ref);
			this.class_ref = IntPtr.Zero;
			base.Dispose (disposing);
		}

		/// <summary>
		/// Validate runs before the base constructor, so Handle is a checked instance by the time
		/// the class is looked up.
		/// </summary>
		public IWatchExecutorInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
		{
			IntPtr local_ref = JNIEnv.GetObjectClass (Handle);
			this.class_ref = JNIEnv.NewGlobalRef (local_ref);
			JNIEnv.DeleteLocalRef (local_ref);
		}

		static Delegate cb_execute_Lcom_squareup_leakcanary_Retryable_;
#pragma warning disable 0169
		static Delegate GetExecute_Lcom_squareup_leakcanary_Retryable_Handler ()
		{
			// The delegate is built lazily and cached in a static field, so all instances share
			// one.
			if (cb_execute_Lcom_squareup_leakcanary_Retryable_ == null)
				cb_execute_Lcom_squareup_leakcanary_Retryable_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_Execute_Lcom_squareup_leakcanary_Retryable_);
			return cb_execute_Lcom_squareup_leakcanary_Retryable_;
		}

		static void n_Execute_Lcom_squareup_leakcanary_Retryable_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Square.LeakCanary.IWatchExecutor __this = global::Java.Lang.Object.GetObject<global::Square.LeakCanary.IWatchExecutor> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// The argument is wrapped with DoNotTransfer because the native caller still owns that
			// reference.
			global::Square.LeakCanary.IRetryable p0 = global::Java.Lang.Object.GetObject<global::Square.LeakCanary.IRetryable> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.Execute (p0);
		}
#pragma warning restore 0169

		IntPtr id_execute_Lcom_squareup_leakcanary_Retryable_;
		/// <summary>
		/// Marked unsafe because it builds the JNI argument array with stackalloc.
		/// </summary>
		public unsafe void Execute (global::Square.LeakCanary.IRetryable p0)
		{
			if (id_execute_Lcom_squareup_leakcanary_Retryable_ == IntPtr.Zero)
				id_execute_Lcom_squareup_leakcanary_Retryable_ = JNIEnv.GetMethodID (class_ref, "execute", "(Lcom/squareup/leakcanary/Retryable;)V");
			// The array has one slot for the single argument and lives only for this call.
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0);
			// Passing a null p0 sends a Java null to execute.
			JNIEnv.CallVoidMethod  (Handle, id_execute_Lcom_squareup_leakcanary_Retryable_, __args);
		}

	}
}
