/*
 * Binds the serializable Java class com/squareup/leakcanary/HeapDump together with its nested
 * Listener interface, whose single method receives a HeapDump.
 */
using System;
using Android.Runtime;

namespace Square.LeakCanary {

	// Metadata.xml XPath class reference: path="/api/package[@name='com.squareup.leakcanary']/class[@name='HeapDump']"
	[global::Android.Runtime.Register ("com/squareup/leakcanary/HeapDump", DoNotGenerateAcw=true)]
	public sealed class HeapDump : global::Java.Lang.Object, global::Java.IO.ISerializable {

		// Metadata.xml XPath interface reference: path="/api/package[@name='com.squareup.leakcanary']/interface[@name='HeapDump.Listener']"
		[Register ("com/squareup/leakcanary/HeapDump$Listener")]
		public partial interface IListener : IJavaObject {

			/// <summary>
			/// The JNI signature maps Analyze to Java's analyze, which takes one HeapDump and
			/// returns void.
			/// </summary>
			[Register ("analyze", "(Lcom/squareup/leakcanary/HeapDump;)V", "")]
			void Analyze (global::Square.LeakCanary.HeapDump p0);
		}

		/// <summary>
		/// Filled by FindClass on the first class_ref read, then reused by every later read.
		/// </summary>
		internal static IntPtr java_class_handle;
		internal static IntPtr class_ref {
			get {
				return JNIEnv.FindClass ("com/squareup/leakcanary/HeapDump", ref java_class_handle);
			}
		}

		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		protected override global::System.Type ThresholdType {
			get { return typeof (HeapDump); }
		}

		internal HeapDump (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}
	}
}
