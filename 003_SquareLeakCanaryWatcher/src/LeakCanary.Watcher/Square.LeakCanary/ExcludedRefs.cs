/*
 * Binds com/squareup/leakcanary/ExcludedRefs and three nested Java types, reached by their
 * $-joined JNI names: the member-less IBuilder interface, BuilderWithParams, which implements it,
 * and ParamsBuilder. Each class keeps its own cached class handle, so looking up one nested class
 * does not resolve the outer class or its siblings. No type here has a public constructor; the
 * runtime wraps Java objects through the (IntPtr, JniHandleOwnership) constructors.
 */
using System;
using Android.Runtime;

namespace Square.LeakCanary {

	// Metadata.xml XPath class reference: path="/api/package[@name='com.squareup.leakcanary']/class[@name='ExcludedRefs']"
	[global::Android.Runtime.Register ("com/squareup/leakcanary/ExcludedRefs", DoNotGenerateAcw=true)]
	public sealed class ExcludedRefs : global::Java.Lang.Object, global::Java.IO.ISerializable {

		// Metadata.xml XPath interface reference: path="/api/package[@name='com.squareup.leakcanary']/interface[@name='ExcludedRefs.Builder']"
		[Register ("com/squareup/leakcanary/ExcludedRefs$Builder")]
		public partial interface IBuilder : IJavaObject {
		}

		// Metadata.xml XPath class reference: path="/api/package[@name='com.squareup.leakcanary']/class[@name='ExcludedRefs.BuilderWithParams']"
		[global::Android.Runtime.Register ("com/squareup/leakcanary/ExcludedRefs$BuilderWithParams", DoNotGenerateAcw=true)]
		public sealed class BuilderWithParams : global::Java.Lang.Object, global::Square.LeakCanary.ExcludedRefs.IBuilder {

			internal static IntPtr java_class_handle;
			internal static IntPtr class_ref {
				get {
					// The nested class is found under its binary name, outer and inner joined by
					// $, which FindClass needs instead of a dot.
					return JNIEnv.FindClass ("com/squareup/leakcanary/ExcludedRefs$BuilderWithParams", ref java_class_handle);
				}
			}

			/// <summary>
			/// Tells Java.Lang.Object which Java class this wrapper belongs to when it calls that
			/// class's methods through JNI.
			/// </summary>
			protected override IntPtr ThresholdClass {
				get { return class_ref; }
			}

			protected override global::System.Type ThresholdType {
				get { return typeof (BuilderWithParams); }
			}

			internal BuilderWithParams (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
			{
			}
		}

		// Metadata.xml XPath class reference: path="/api/package[@name='com.squareup.leakcanary']/class[@name='ExcludedRefs.ParamsBuilder']"
		[global::Android.Runtime.Register ("com/squareup/leakcanary/ExcludedRefs$ParamsBuilder", DoNotGenerateAcw=true)]
		public sealed class ParamsBuilder : global::Java.Lang.Object {

			internal static IntPtr java_class_handle;
			internal static IntPtr class_ref {
				get {
					return JNIEnv.FindClass ("com/squareup/leakcanary/ExcludedRefs$ParamsBuilder", ref java_class_handle);
				}
			}

			protected override IntPtr ThresholdClass {
				get { return class_ref; }
			}

			protected override global::System.Type ThresholdType {
				get { return typeof (ParamsBuilder); }
			}

			internal ParamsBuilder (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
			{
			}
		}

		internal static IntPtr java_class_handle;
		internal static IntPtr class_ref {
			get {
				return JNIEnv.FindClass ("com/squareup/leakcanary/ExcludedRefs", ref java_class_handle);
			}
		}

		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		protected override global::System.Type ThresholdType {
			get { return typeof (ExcludedRefs); }
		}

		/// <summary>
		/// transfer says what happens to javaReference: whether this peer takes over the JNI
		/// reference or leaves it with the caller.
		/// </summary>
		internal ExcludedRefs (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}
	}
}
