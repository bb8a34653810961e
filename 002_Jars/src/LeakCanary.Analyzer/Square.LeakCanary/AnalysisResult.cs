/*
 * Exposes a Java analysis-result object to .NET by reading and writing its fields and calling its
 * static factory methods through JNI. Every member first resolves the Java class through
 * class_ref, then looks up a field or method ID and caches it in a static IntPtr, so each lookup
 * happens once and later calls reuse it. Field properties read and write the Java object behind
 * Handle. The three factories call static Java methods and wrap the returned local reference as an
 * AnalysisResult. The values live on the Java side, because the wrapper declares no instance
 * fields of its own.
 */
using System;
using System.Runtime.CompilerServices;
using Android.Runtime;
using Java.Interop;
using Java.IO;
using Java.Lang;

namespace Square.LeakCanary
{
	// Metadata.xml XPath class reference: path="/api/package[@name='com.squareup.leakcanary']/class[@name='AnalysisResult']"
	[global::Android.Runtime.Register ("com/squareup/leakcanary/AnalysisResult", DoNotGenerateAcw=true)]
	public sealed class AnalysisResult : global::Java.Lang.Object, global::Java.IO.ISerializable {
		/// <summary>
		/// Cached JNI field ID, where IntPtr.Zero means it has not been looked up yet. The getter
		/// and setter share it, so whichever runs first does the lookup.
		/// </summary>
		static IntPtr analysisDurationMs_jfieldId;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.squareup.leakcanary']/class[@name='AnalysisResult']/field[@name='analysisDurationMs']"
		[Register ("analysisDurationMs")]
		public long AnalysisDurationMs {
			get {
				// The "J" signature is JNI's code for a Java long, which matches the Int64 read
				// below. If the name or signature matched no field, GetFieldID would find nothing
				// to cache.
				if (analysisDurationMs_jfieldId == IntPtr.Zero)
					analysisDurationMs_jfieldId = JNIEnv.GetFieldID (class_ref, "analysisDurationMs", "J");
				return JNIEnv.GetLongField (Handle, analysisDurationMs_jfieldId);
			}
			set {
				if (analysisDurationMs_jfieldId == IntPtr.Zero)
					analysisDurationMs_jfieldId = JNIEnv.GetFieldID (class_ref, "analysisDurationMs", "J");
				JNIEnv.SetField (Handle, analysisDurationMs_jfieldId, value);
			}
		}

		static IntPtr className_jfieldId;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.squareup.leakcanary']/class[@name='AnalysisResult']/field[@name='className']"
		[Register ("className")]
		public string ClassName {
			get {
				if (className_jfieldId == IntPtr.Zero)
					className_jfieldId = JNIEnv.GetFieldID (class_ref, "className", "Ljava/lang/String;");
				// GetObjectField returns a new local reference. TransferLocalRef hands that
				// reference to GetString, which turns the Java string into a .NET string and takes
				// over freeing the reference.
				return JNIEnv.GetString (JNIEnv.GetObjectField (Handle, className_jfieldId), JniHandleOwnership.TransferLocalRef);
			}
			set {
				if (className_jfieldId == IntPtr.Zero)
					className_jfieldId = JNIEnv.GetFieldID (class_ref, "className", "Ljava/lang/String;");
				// NewString creates a Java string from value and returns a local reference that
				// this setter owns.
				IntPtr jnew_value = JNIEnv.NewString (value);
				try {
					JNIEnv.SetField (Handle, className_jfieldId, jnew_value);
				} finally {
					// Deleting in finally frees the local reference even when SetField throws. The
					// Java object's field keeps its own reference to the string.
					JNIEnv.DeleteLocalRef (jnew_value);
				}
			}
		}

		static IntPtr excludedLeak_jfieldId;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.squareup.leakcanary']/class[@name='AnalysisResult']/field[@name='excludedLeak']"
		[Register ("excludedLeak")]
		public bool ExcludedLeak {
			get {
				if (excludedLeak_jfieldId == IntPtr.Zero)
					excludedLeak_jfieldId = JNIEnv.GetFieldID (class_ref, "excludedLeak", "Z");
				// "Z" is JNI's code for a Java boolean, so this reads straight into a bool.
				return JNIEnv.GetBooleanField (Handle, excludedLeak_jfieldId);
			}
			set {
				if (excludedLeak_jfieldId == IntPtr.Zero)
					excludedLeak_jfieldId = JNIEnv.GetFieldID (class_ref, "excludedLeak", "Z");
				JNIEnv.SetField (Handle, excludedLeak_jfieldId, value);
			}
		}

		static IntPtr failure_jfieldId;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.squareup.leakcanary']/class[@name='AnalysisResult']/field[@name='failure']"
		[Register ("failure")]
		public global::Java.Lang.Throwable Failure {
			get {
				if (failure_jfieldId == IntPtr.Zero)
					failure_jfieldId = JNIEnv.GetFieldID (class_ref, "failure", "Ljava/lang/Throwable;");
				// The Java Throwable comes back wrapped as a managed Throwable. TransferLocalRef
				// gives the local reference to the wrapper rather than leaving this getter to free
				// it.
				return global::Java.Lang.Object.GetObject<global::Java.Lang.Throwable> (JNIEnv.GetObjectField (Handle, failure_jfieldId), JniHandleOwnership.TransferLocalRef);
			}
			set {
				if (failure_jfieldId == IntPtr.Zero)
					failure_jfieldId = JNIEnv.GetFieldID (class_ref, "failure", "Ljava/lang/Throwable;");
				// ToLocalJniHandle yields a local reference to the Java object behind value. As in
				// ClassName, the finally block frees it after the store.
				IntPtr jnew_value = JNIEnv.ToLocalJniHandle (value);
				try {
					JNIEnv.SetField (Handle, failure_jfieldId, jnew_value);
				} finally {
					JNIEnv.DeleteLocalRef (jnew_value);
				}
			}
		}

		static IntPtr leakFound_jfieldId;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.squareup.leakcanary']/class[@name='AnalysisResult']/field[@name='leakFound']"
		[Register ("leakFound")]
		public bool LeakFound {
			get {
				if (leakFound_jfieldId == IntPtr.Zero)
					leakFound_jfieldId = JNIEnv.GetFieldID (class_ref, "leakFound", "Z");
				return JNIEnv.GetBooleanField (Handle, leakFound_jfieldId);
			}
			set {
				if (leakFound_jfieldId == IntPtr.Zero)
					leakFound_jfieldId = JNIEnv.GetFieldID (class_ref, "leakFound", "Z");
				JNIEnv.SetField (Handle, leakFound_jfieldId, value);
			}
		}

		static IntPtr leakTrace_jfieldId;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.squareup.leakcanary']/class[@name='AnalysisResult']/field[@name='leakTrace']"
		[Register ("leakTrace")]
		public global::Square.LeakCanary.LeakTrace LeakTrace {
			get {
				if (leakTrace_jfieldId == IntPtr.Zero)
					leakTrace_jfieldId = JNIEnv.GetFieldID (class_ref, "leakTrace", "Lcom/squareup/leakcanary/LeakTrace;");
				// Works like Failure, but the signature names the LeakTrace class, so the wrapper
				// returned is a LeakTrace.
				return global::Java.Lang.Object.GetObject<global::Square.LeakCanary.LeakTrace> (JNIEnv.GetObjectField (Handle, leakTrace_jfieldId), JniHandleOwnership.TransferLocalRef);
			}
			set {
				if (leakTrace_jfieldId == IntPtr.Zero)
					leakTrace_jfieldId = JNIEnv.GetFieldID (class_ref, "leakTrace", "Lcom/squareup/leakcanary/LeakTrace;");
				IntPtr jnew_value = JNIEnv.ToLocalJniHandle (value);
				try {
					JNIEnv.SetField (Handle, leakTrace_jfieldId, jnew_value);
				} finally {
					JNIEnv.DeleteLocalRef (jnew_value);
				}
			}
		}

		static IntPtr retainedHeapSize_jfieldId;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.squareup.leakcanary']/class[@name='AnalysisResult']/field[@name='retainedHeapSize']"
		[Register ("retainedHeapSize")]
		public long RetainedHeapSize {
			get {
				if (retainedHeapSize_jfieldId == IntPtr.Zero)
					retainedHeapSize_jfieldId = JNIEnv.GetFieldID (class_ref, "retainedHeapSize", "J");
				// Works like AnalysisDurationMs, since both fields use the long signature "J".
				return JNIEnv.GetLongField (Handle, retainedHeapSize_jfieldId);
			}
			set {
				if (retainedHeapSize_jfieldId == IntPtr.Zero)
					retainedHeapSize_jfieldId = JNIEnv.GetFieldID (class_ref, "retainedHeapSize", "J");
				JNIEnv.SetField (Handle, retainedHeapSize_jfieldId, value);
			}
		}

		/// <summary>
		/// Holds the class handle once FindClass has resolved it. class_ref passes it by ref, so
		/// every field and method of this class shares the one lookup.
		/// </summary>
		internal static IntPtr java_class_handle;
		internal static IntPtr class_ref {
			get {
				return JNIEnv.FindClass ("com/squareup/leakcanary/AnalysisResult", ref java_class_handle);
			}
		}

		/// <summary>
		/// Reports this wrapper's Java class to the Java.Lang.Object base. It must name the same
		/// class as ThresholdType below.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		protected override global::System.Type ThresholdType {
			get { return typeof (AnalysisResult); }
		}

		/// <summary>
		/// Cached method ID of the static Java method failure, which CreateFailure calls.
		/// </summary>
		static IntPtr id_failure_Ljava_lang_Throwable_J;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.squareup.leakcanary']/class[@name='AnalysisResult']/method[@name='failure' and count(parameter)=2 and parameter[1][@type='java.lang.Throwable'] and parameter[2][@type='long']]"
		[Register ("failure", "(Ljava/lang/Throwable;J)Lcom/squareup/leakcanary/AnalysisResult;", "")]
		public static unsafe global::Square.LeakCanary.AnalysisResult CreateFailure (global::Java.Lang.Throwable p0, long p1)
		{
			if (id_failure_Ljava_lang_Throwable_J == IntPtr.Zero)
				id_failure_Ljava_lang_Throwable_J = JNIEnv.GetStaticMethodID (class_ref, "failure", "(Ljava/lang/Throwable;J)Lcom/squareup/leakcanary/AnalysisResult;");
			// The arguments go into a stack-allocated JValue array in Java parameter order: first
			// the Throwable, then the long.
			JValue* __args = stackalloc JValue [2];
			__args [0] = new JValue (p0);
			__args [1] = new JValue (p1);
			// The call targets class_ref rather than Handle because the Java method is static. The
			// returned local reference is then wrapped as an AnalysisResult.
			global::Square.LeakCanary.AnalysisResult __ret = global::Java.Lang.Object.GetObject<global::Square.LeakCanary.AnalysisResult> (JNIEnv.CallStaticObjectMethod  (class_ref, id_failure_Ljava_lang_Throwable_J, __args), JniHandleOwnership.TransferLocalRef);
			// KeepAlive stops the .NET collector from finalizing p0, and with it releasing p0's
			// Java handle, before the call above has used it.
			GC.KeepAlive (p0);
			return __ret;
		}

		static IntPtr id_leakDetected_ZLjava_lang_String_Lcom_squareup_leakcanary_LeakTrace_JJ;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.squareup.leakcanary']/class[@name='AnalysisResult']/method[@name='leakDetected' and count(parameter)=5 and parameter[1][@type='boolean'] and parameter[2][@type='java.lang.String'] and parameter[3][@type='com.squareup.leakcanary.LeakTrace'] and parameter[4][@type='long'] and parameter[5][@type='long']]"
		[Register ("leakDetected", "(ZLjava/lang/String;Lcom/squareup/leakcanary/LeakTrace;JJ)Lcom/squareup/leakcanary/AnalysisResult;", "")]
		public static unsafe global::Square.LeakCanary.AnalysisResult LeakDetected (bool p0, string p1, global::Square.LeakCanary.LeakTrace p2, long p3, long p4)
		{
			if (id_leakDetected_ZLjava_lang_String_Lcom_squareup_leakcanary_LeakTrace_JJ == IntPtr.Zero)
				id_leakDetected_ZLjava_lang_String_Lcom_squareup_leakcanary_LeakTrace_JJ = JNIEnv.GetStaticMethodID (class_ref, "leakDetected", "(ZLjava/lang/String;Lcom/squareup/leakcanary/LeakTrace;JJ)Lcom/squareup/leakcanary/AnalysisResult;");
			// p1 must become a Java string before the call. Its local reference is deleted once
			// the call returns.
			IntPtr native_p1 = JNIEnv.NewString (p1);
			JValue* __args = stackalloc JValue [5];
			// Slots follow the signature order: boolean, String, LeakTrace, long, long.
			__args [0] = new JValue (p0);
			__args [1] = new JValue (native_p1);
			__args [2] = new JValue (p2);
			__args [3] = new JValue (p3);
			__args [4] = new JValue (p4);
			global::Square.LeakCanary.AnalysisResult __ret = global::Java.Lang.Object.GetObject<global::Square.LeakCanary.AnalysisResult> (JNIEnv.CallStaticObjectMethod  (class_ref, id_leakDetected_ZLjava_lang_String_Lcom_squareup_leakcanary_LeakTrace_JJ, __args), JniHandleOwnership.TransferLocalRef);
			JNIEnv.DeleteLocalRef (native_p1);
			// Only p2 needs KeepAlive. p1 went across as its own Java string, and p0, p3 and p4
			// are value types.
			GC.KeepAlive (p2);
			return __ret;
		}

		static IntPtr id_noLeak_J;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.squareup.leakcanary']/class[@name='AnalysisResult']/method[@name='noLeak' and count(parameter)=1 and parameter[1][@type='long']]"
		[Register ("noLeak", "(J)Lcom/squareup/leakcanary/AnalysisResult;", "")]
		public static unsafe global::Square.LeakCanary.AnalysisResult NoLeak (long p0)
		{
			if (id_noLeak_J == IntPtr.Zero)
				id_noLeak_J = JNIEnv.GetStaticMethodID (class_ref, "noLeak", "(J)Lcom/squareup/leakcanary/AnalysisResult;");
			// Only a long crosses to Java, so no local reference needs freeing and no argument
			// needs KeepAlive.
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0);
			global::Square.LeakCanary.AnalysisResult __ret = global::Java.Lang.Object.GetObject<global::Square.LeakCanary.AnalysisResult> (JNIEnv.CallStaticObjectMethod  (class_ref, id_noLeak_J, __args), JniHandleOwnership.TransferLocalRef);
			return __ret;
		}

		/// <summary>
		/// Wraps an existing Java reference. transfer decides whether this wrapper takes over that
		/// reference or leaves it with the caller.
		/// </summary>
		internal AnalysisResult (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}
	}
}
