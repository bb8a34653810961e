/*
 * Binds the Java class com/squareup/leakcanary/TrackedReference as a sealed managed peer that adds
 * nothing to Java.Lang.Object beyond finding its class and wrapping existing Java instances.
 */
using System;
using Android.Runtime;

namespace Square.LeakCanary {

	// Metadata.xml XPath class reference: path="/api/package[@name='com.squareup.leakcanary']/class[@name='TrackedReference']"
	[global::Android.Runtime.Register ("com/squareup/leakcanary/TrackedReference", DoNotGenerateAcw=true)]
	public sealed class TrackedReference : global::Java.Lang.Object {

		/// <summary>
		/// Zero until the first class_ref read; FindClass then stores the class reference here and
		/// hands back the stored one on later reads.
		/// </summary>
		internal static IntPtr java_class_handle;
		internal static IntPtr class_ref {
			get {
				return JNIEnv.FindClass ("com/squareup/leakcanary/TrackedReference", ref java_class_handle);
			}
		}

		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		protected override global::System.Type ThresholdType {
			get { return typeof (TrackedReference); }
		}

		internal TrackedReference (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}
	}
}
