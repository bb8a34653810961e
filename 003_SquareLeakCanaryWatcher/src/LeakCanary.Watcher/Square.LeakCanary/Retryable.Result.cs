/*
 * Wraps the Java enum Retryable$Result so .NET code can read its DONE and RETRY constants and call
 * valueOf and values. The class handle is resolved lazily and cached in java_class_handle. Each
 * field and method ID is cached in its own static the first time it is needed. Every member then
 * makes one JNI call and wraps the Java result.
 */
using System;
using Android.Runtime;

namespace Square.LeakCanary {
	// Metadata.xml XPath class reference: path="/api/package[@name='com.squareup.leakcanary']/class[@name='Retryable.Result']"
	[global::Android.Runtime.Register ("com/squareup/leakcanary/Retryable$Result", DoNotGenerateAcw=true)]
	public sealed class RetryableResult : global::Java.Lang.Enum {
		/// <summary>
		/// FindClass fills this through the ref parameter, so later reads of class_ref return the
		/// stored handle.
		/// </summary>
		internal static IntPtr java_class_handle;
		internal static IntPtr class_ref {
			get {
				return JNIEnv.FindClass ("com/squareup/leakcanary/Retryable$Result", ref java_class_handle);
			}
		}

		static IntPtr id_valueOf_Ljava_lang_String_;
		static IntPtr id_values;

		/// <summary>
		/// Used when wrapping an existing Java reference; transfer tells the base who owns the
		/// handle.
		/// </summary>
		internal RetryableResult (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		static IntPtr DONE_jfieldId;

		[Register ("DONE")]
		public static global::Square.LeakCanary.RetryableResult Done {
			get {

				// The signature must name the nested class as Retryable$Result, the JNI form of an
				// inner class.
				if (DONE_jfieldId == IntPtr.Zero)
					DONE_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "DONE", "Lcom/squareup/leakcanary/Retryable$Result;");
				return global::Java.Lang.Object.GetObject<global::Square.LeakCanary.RetryableResult> (JNIEnv.GetStaticObjectField (class_ref, DONE_jfieldId), JniHandleOwnership.TransferLocalRef);
			}
		}


		static IntPtr RETRY_jfieldId;

		[Register ("RETRY")]
		public static global::Square.LeakCanary.RetryableResult Retry {
			get {

				if (RETRY_jfieldId == IntPtr.Zero)
					RETRY_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "RETRY", "Lcom/squareup/leakcanary/Retryable$Result;");
				return global::Java.Lang.Object.GetObject<global::Square.LeakCanary.RetryableResult> (JNIEnv.GetStaticObjectField (class_ref, RETRY_jfieldId), JniHandleOwnership.TransferLocalRef);
			}
		}

		[Register ("valueOf", "(Ljava/lang/String;)Lcom/squareup/leakcanary/Retryable$Result;", "")]
		public static unsafe global::Square.LeakCanary.RetryableResult ValueOf (string p0)
		{
			if (id_valueOf_Ljava_lang_String_ == IntPtr.Zero)
				id_valueOf_Ljava_lang_String_ = JNIEnv.GetStaticMethodID (class_ref, "valueOf", "(Ljava/lang/String;)Lcom/squareup/leakcanary/Retryable$Result;");
			// The managed string becomes a Java local reference; the finally block deletes it even
			// when the call throws.
			IntPtr native_p0 = JNIEnv.NewString (p0);
			try {
				// The one-slot stack array matches valueOf's single String parameter.
				JValue* __args = stackalloc JValue [1];
				__args [0] = new JValue (native_p0);
				// For p0 "RETRY" the Java valueOf returns the same object that the Retry property
				// reads; a name that is not a constant makes the Java side throw
				// IllegalArgumentException.
				global::Square.LeakCanary.RetryableResult __ret = global::Java.Lang.Object.GetObject<global::Square.LeakCanary.RetryableResult> (JNIEnv.CallStaticObjectMethod  (class_ref, id_valueOf_Ljava_lang_String_, __args), JniHandleOwnership.TransferLocalRef);
				return __ret;
			} finally {
				JNIEnv.DeleteLocalRef (native_p0);
			}
		}

		[Register ("values", "()[Lcom/squareup/leakcanary/Retryable$Result;", "")]
		public static global::Square.LeakCanary.RetryableResult[] Values ()
		{
			if (id_values == IntPtr.Zero)
				id_values = JNIEnv.GetStaticMethodID (class_ref, "values", "()[Lcom/squareup/leakcanary/Retryable$Result;");
			// GetArray turns the returned Java array into a managed RetryableResult array and
			// wraps each element.
			return (global::Square.LeakCanary.RetryableResult[]) JNIEnv.GetArray (JNIEnv.CallStaticObjectMethod  (class_ref, id_values), JniHandleOwnership.TransferLocalRef, typeof (global::Square.LeakCanary.RetryableResult));
		}

		/// <summary>
		/// ThresholdClass and ThresholdType report this wrapper's Java class and managed type to
		/// the Java.Lang.Object base.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		protected override global::System.Type ThresholdType {
			get { return typeof (RetryableResult); }
		}
	}
}
