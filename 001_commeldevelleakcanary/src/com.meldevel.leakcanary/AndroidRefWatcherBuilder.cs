/*
 * Managed binding for the Java class com/meldevel/leakcanary/AndroidRefWatcherBuilder. Each
 * instance wraps an existing Java object passed in through the internal constructor. The base
 * binding class finds the Java class and the managed type this binding stands for through
 * ThresholdClass and ThresholdType.
 */
using System;
using Android.Runtime;

namespace Square.LeakCanary {

	// Metadata.xml XPath class reference: path="/api/package[@name='com.meldevel.leakcanary']/class[@name='AndroidRefWatcherBuilder']"
	[global::Android.Runtime.Register ("com/meldevel/leakcanary/AndroidRefWatcherBuilder", DoNotGenerateAcw=true)]
	public sealed class AndroidRefWatcherBuilder : global::Square.LeakCanary.RefWatcherBuilder {

		internal static IntPtr java_class_handle;
		internal static IntPtr class_ref {
			get {
				// FindClass fills java_class_handle on the first call and returns that cached
				// handle on later calls.
				return JNIEnv.FindClass ("com/meldevel/leakcanary/AndroidRefWatcherBuilder", ref java_class_handle);
			}
		}

		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		protected override global::System.Type ThresholdType {
			get { return typeof (AndroidRefWatcherBuilder); }
		}

		internal AndroidRefWatcherBuilder (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}
	}
}
