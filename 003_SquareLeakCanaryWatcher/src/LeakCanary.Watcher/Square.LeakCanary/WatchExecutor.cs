/*
 * Gives .NET code the static NONE field of the Java class com/squareup/leakcanary/WatchExecutor,
 * typed as IWatchExecutor. The class handle is found once, at type initialization. The field ID is
 * cached on first read, and each read wraps a fresh local reference.
 */
using System;
using Android.Runtime;

namespace Square.LeakCanary {
	// Metadata.xml XPath class reference: path="/api/package[@name='com.squareup.leakcanary']/class[@name='WatchExecutor']"
	[global::Android.Runtime.Register ("com/squareup/leakcanary/WatchExecutor", DoNotGenerateAcw=true)]
	public abstract class WatchExecutor : global::Java.Lang.Object {

		/// <summary>
		/// The internal constructor limits derived types to this assembly.
		/// </summary>
		internal WatchExecutor () {}

		static IntPtr NONE_jfieldId;

		[Register ("NONE")]
		public static global::Square.LeakCanary.IWatchExecutor None {
			get {

				if (NONE_jfieldId == IntPtr.Zero)
					NONE_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "NONE", "Lcom/squareup/leakcanary/WatchExecutor;");
				// The Java field is declared as WatchExecutor, yet the value is exposed through
				// the IWatchExecutor interface.
				return global::Java.Lang.Object.GetObject<global::Square.LeakCanary.IWatchExecutor> (JNIEnv.GetStaticObjectField (class_ref, NONE_jfieldId), JniHandleOwnership.TransferLocalRef);
			}
		}

		static IntPtr class_ref = JNIEnv.FindClass ("com/squareup/leakcanary/WatchExecutor");
	}
}
