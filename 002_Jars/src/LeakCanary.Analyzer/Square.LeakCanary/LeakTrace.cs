/*
 * Wraps a Java leak-trace object, exposing its elements list field and its toDetailedString
 * method. The field ID and the method ID are each looked up once through class_ref and cached in
 * static IntPtr fields. Both are then used against the Java object behind Handle.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Android;
using Android.Runtime;
using Java.Interop;
using Java.Lang;

namespace Square.LeakCanary
{
	// Metadata.xml XPath class reference: path="/api/package[@name='com.squareup.leakcanary']/class[@name='LeakTrace']"
	[global::Android.Runtime.Register ("com/squareup/leakcanary/LeakTrace", DoNotGenerateAcw=true)]
	public sealed class LeakTrace : global::Java.Lang.Object, global::Java.IO.ISerializable {
		/// <summary>
		/// Cached ID of the java.util.List field, shared by the getter and setter.
		/// </summary>
		static IntPtr elements_jfieldId;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.squareup.leakcanary']/class[@name='LeakTrace']/field[@name='elements']"
		[Register ("elements")]
		public global::System.Collections.IList Elements {
			get {
				if (elements_jfieldId == IntPtr.Zero)
					elements_jfieldId = JNIEnv.GetFieldID (class_ref, "elements", "Ljava/util/List;");
				// The Java list is wrapped as a non-generic IList, so its elements come back
				// untyped.
				return global::Android.Runtime.JavaList.FromJniHandle (JNIEnv.GetObjectField (Handle, elements_jfieldId), JniHandleOwnership.TransferLocalRef);
			}
			set {
				if (elements_jfieldId == IntPtr.Zero)
					elements_jfieldId = JNIEnv.GetFieldID (class_ref, "elements", "Ljava/util/List;");
				// ToLocalJniHandle turns value into a local reference to a Java list. The finally
				// block frees it once the field is set.
				IntPtr jnew_value = global::Android.Runtime.JavaList.ToLocalJniHandle (value);
				try {
					JNIEnv.SetField (Handle, elements_jfieldId, jnew_value);
				} finally {
					JNIEnv.DeleteLocalRef (jnew_value);
				}
			}
		}

		internal static IntPtr java_class_handle;
		internal static IntPtr class_ref {
			get {
				return JNIEnv.FindClass ("com/squareup/leakcanary/LeakTrace", ref java_class_handle);
			}
		}

		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		protected override global::System.Type ThresholdType {
			get { return typeof (LeakTrace); }
		}

		static IntPtr id_toDetailedString;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.squareup.leakcanary']/class[@name='LeakTrace']/method[@name='toDetailedString' and count(parameter)=0]"
		[Register ("toDetailedString", "()Ljava/lang/String;", "")]
		public string ToDetailedString ()
		{
			if (id_toDetailedString == IntPtr.Zero)
				id_toDetailedString = JNIEnv.GetMethodID (class_ref, "toDetailedString", "()Ljava/lang/String;");
			// This is a no-argument instance call. The returned Java string's local reference goes
			// to GetString, which yields a .NET string.
			return JNIEnv.GetString (JNIEnv.CallObjectMethod  (Handle, id_toDetailedString), JniHandleOwnership.TransferLocalRef);
		}

		/// <summary>
		/// Wraps an existing Java reference, with transfer deciding who owns it.
		/// </summary>
		internal LeakTrace (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}
	}
}
