/*
 * Binds com/squareup/leakcanary/RefWatcherBuilder as an open peer class that managed types may
 * derive from.
 */
using System;
using Android.Runtime;

namespace Square.LeakCanary {

	// Metadata.xml XPath class reference: path="/api/package[@name='com.squareup.leakcanary']/class[@name='RefWatcherBuilder']"
	[global::Android.Runtime.Register ("com/squareup/leakcanary/RefWatcherBuilder", DoNotGenerateAcw=true)]
	public class RefWatcherBuilder : global::Java.Lang.Object {

		internal static IntPtr java_class_handle;
		internal static IntPtr class_ref {
			get {
				return JNIEnv.FindClass ("com/squareup/leakcanary/RefWatcherBuilder", ref java_class_handle);
			}
		}

		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		/// <summary>
		/// Names this class rather than GetType(), so the runtime can tell a derived instance from
		/// a plain RefWatcherBuilder.
		/// </summary>
		protected override global::System.Type ThresholdType {
			get { return typeof (RefWatcherBuilder); }
		}

		/// <summary>
		/// Protected rather than internal, so a derived wrapper can hand its Java reference
		/// through.
		/// </summary>
		protected RefWatcherBuilder (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}
	}
}
