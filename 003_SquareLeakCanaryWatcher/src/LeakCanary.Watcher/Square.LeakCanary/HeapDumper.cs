/*
 * Gives .NET code read access to the two static fields of the Java class
 * com/squareup/leakcanary/HeapDumper through JNI. The class handle is looked up once, when the
 * type is initialized. Each field ID is looked up on first read and kept in its own static. Every
 * read then wraps the returned Java object as a managed one.
 */
using System;
using Android.Runtime;

namespace Square.LeakCanary {
	// Metadata.xml XPath class reference: path="/api/package[@name='com.squareup.leakcanary']/class[@name='HeapDumper']"
	[global::Android.Runtime.Register ("com/squareup/leakcanary/HeapDumper", DoNotGenerateAcw=true)]
	public abstract class HeapDumper : global::Java.Lang.Object {

		/// <summary>
		/// The internal constructor keeps code outside this assembly from deriving from the type.
		/// </summary>
		internal HeapDumper () {}

		static IntPtr NONE_jfieldId;

		[Register ("NONE")]
		public static global::Square.LeakCanary.IHeapDumper None {
			get {

				// A zero ID means the field has not been resolved yet; later reads reuse the
				// stored ID.
				if (NONE_jfieldId == IntPtr.Zero)
					NONE_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "NONE", "Lcom/squareup/leakcanary/HeapDumper;");
				// TransferLocalRef hands the JNI local reference to the wrapper, so no
				// DeleteLocalRef follows here.
				return global::Java.Lang.Object.GetObject<global::Square.LeakCanary.IHeapDumper> (JNIEnv.GetStaticObjectField (class_ref, NONE_jfieldId), JniHandleOwnership.TransferLocalRef);
			}
		}


		static IntPtr RETRY_LATER_jfieldId;

		[Register ("RETRY_LATER")]
		public static global::Java.IO.File RetryLater {
			get {

				if (RETRY_LATER_jfieldId == IntPtr.Zero)
					RETRY_LATER_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "RETRY_LATER", "Ljava/io/File;");
				return global::Java.Lang.Object.GetObject<global::Java.IO.File> (JNIEnv.GetStaticObjectField (class_ref, RETRY_LATER_jfieldId), JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// This initializer runs before any getter can read class_ref.
		/// </summary>
		static IntPtr class_ref = JNIEnv.FindClass ("com/squareup/leakcanary/HeapDumper");
	}
}
