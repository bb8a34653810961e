/*
 * Lets .NET create the Java heap analyzer and run two of its instance methods against a
 * java.io.File. The constructor builds the Java object from an ExcludedRefs argument and binds it
 * to this wrapper's Handle. CheckForLeak and FindTrackedReferences then call Java instance methods
 * on that Handle, so the object must be built before either is used. CheckForLeak returns an
 * AnalysisResult wrapper and FindTrackedReferences a list of TrackedReference wrappers, and each
 * wrapper takes over the local reference that JNI returns.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Android.Runtime;
using Java.Interop;
using Java.Lang;
using Java.IO;

namespace Square.LeakCanary
{
	// Metadata.xml XPath class reference: path="/api/package[@name='com.squareup.leakcanary']/class[@name='HeapAnalyzer']"
	[global::Android.Runtime.Register ("com/squareup/leakcanary/HeapAnalyzer", DoNotGenerateAcw=true)]
	public sealed class HeapAnalyzer : global::Java.Lang.Object {

		/// <summary>
		/// Class handle cached by FindClass and shared by the constructor and both methods.
		/// </summary>
		internal static IntPtr java_class_handle;
		internal static IntPtr class_ref {
			get {
				return JNIEnv.FindClass ("com/squareup/leakcanary/HeapAnalyzer", ref java_class_handle);
			}
		}

		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		protected override global::System.Type ThresholdType {
			get { return typeof (HeapAnalyzer); }
		}

		static IntPtr id_ctor_Lcom_squareup_leakcanary_ExcludedRefs_;
		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.squareup.leakcanary']/class[@name='HeapAnalyzer']/constructor[@name='HeapAnalyzer' and count(parameter)=1 and parameter[1][@type='com.squareup.leakcanary.ExcludedRefs']]"
		[Register (".ctor", "(Lcom/squareup/leakcanary/ExcludedRefs;)V", "")]
		public unsafe HeapAnalyzer (global::Square.LeakCanary.ExcludedRefs p0) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// The base constructor was given IntPtr.Zero, so a non-zero Handle here means a Java
			// object is already bound and must not be created again.
			if (Handle != IntPtr.Zero)
				return;

			// The single argument is the ExcludedRefs wrapper, passed in a stack-allocated JValue
			// array.
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0);
			if (GetType () != typeof (HeapAnalyzer)) {
				SetHandle (
						JNIEnv.StartCreateInstance (GetType (), "(Lcom/squareup/leakcanary/ExcludedRefs;)V", __args),
						JniHandleOwnership.TransferLocalRef);
				JNIEnv.FinishCreateInstance (Handle, "(Lcom/squareup/leakcanary/ExcludedRefs;)V", __args);
				return;
			}

			// Looks up the <init> method ID, meaning the Java constructor that takes ExcludedRefs,
			// once and caches it for later instances.
			if (id_ctor_Lcom_squareup_leakcanary_ExcludedRefs_ == IntPtr.Zero)
				id_ctor_Lcom_squareup_leakcanary_ExcludedRefs_ = JNIEnv.GetMethodID (class_ref, "<init>", "(Lcom/squareup/leakcanary/ExcludedRefs;)V");
			// Creation happens in two steps. StartCreateInstance allocates the Java object, and
			// SetHandle binds it to this wrapper, taking over the local reference.
			// FinishCreateInstance then runs the Java constructor on that handle.
			SetHandle (
					JNIEnv.StartCreateInstance (class_ref, id_ctor_Lcom_squareup_leakcanary_ExcludedRefs_, __args),
					JniHandleOwnership.TransferLocalRef);
			JNIEnv.FinishCreateInstance (Handle, class_ref, id_ctor_Lcom_squareup_leakcanary_ExcludedRefs_, __args);
			// Keeps p0's wrapper alive until the Java constructor has run with its handle.
			GC.KeepAlive (p0);
		}

		static IntPtr id_checkForLeak_Ljava_io_File_Ljava_lang_String_;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.squareup.leakcanary']/class[@name='HeapAnalyzer']/method[@name='checkForLeak' and count(parameter)=2 and parameter[1][@type='java.io.File'] and parameter[2][@type='java.lang.String']]"
		[Register ("checkForLeak", "(Ljava/io/File;Ljava/lang/String;)Lcom/squareup/leakcanary/AnalysisResult;", "")]
		public unsafe global::Square.LeakCanary.AnalysisResult CheckForLeak (global::Java.IO.File p0, string p1)
		{
			if (id_checkForLeak_Ljava_io_File_Ljava_lang_String_ == IntPtr.Zero)
				id_checkForLeak_Ljava_io_File_Ljava_lang_String_ = JNIEnv.GetMethodID (class_ref, "checkForLeak", "(Ljava/io/File;Ljava/lang/String;)Lcom/squareup/leakcanary/AnalysisResult;");
			// p1 becomes a Java string local reference, which is deleted after the call returns.
			IntPtr native_p1 = JNIEnv.NewString (p1);
			JValue* __args = stackalloc JValue [2];
			__args [0] = new JValue (p0);
			__args [1] = new JValue (native_p1);
			// This is an instance call on Handle, so the analyzer must already be constructed. The
			// result wrapper takes the returned local reference.
			global::Square.LeakCanary.AnalysisResult __ret = global::Java.Lang.Object.GetObject<global::Square.LeakCanary.AnalysisResult> (JNIEnv.CallObjectMethod (Handle, id_checkForLeak_Ljava_io_File_Ljava_lang_String_, __args), JniHandleOwnership.TransferLocalRef);
			JNIEnv.DeleteLocalRef (native_p1);
			// KeepAlive holds the File wrapper until the Java call is done with its handle.
			GC.KeepAlive (p0);
			return __ret;
		}

		static IntPtr id_findTrackedReferences_Ljava_io_File_;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.squareup.leakcanary']/class[@name='HeapAnalyzer']/method[@name='findTrackedReferences' and count(parameter)=1 and parameter[1][@type='java.io.File']]"
		[Register ("findTrackedReferences", "(Ljava/io/File;)Ljava/util/List;", "")]
		public unsafe global::System.Collections.Generic.IList<global::Square.LeakCanary.TrackedReference> FindTrackedReferences (global::Java.IO.File p0)
		{
			if (id_findTrackedReferences_Ljava_io_File_ == IntPtr.Zero)
				id_findTrackedReferences_Ljava_io_File_ = JNIEnv.GetMethodID (class_ref, "findTrackedReferences", "(Ljava/io/File;)Ljava/util/List;");
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0);
			// FromJniHandle wraps the returned java.util.List as an IList of TrackedReference and
			// takes over its local reference.
			global::System.Collections.Generic.IList<global::Square.LeakCanary.TrackedReference> __ret = global::Android.Runtime.JavaList<global::Square.LeakCanary.TrackedReference>.FromJniHandle (JNIEnv.CallObjectMethod (Handle, id_findTrackedReferences_Ljava_io_File_, __args), JniHandleOwnership.TransferLocalRef);
			GC.KeepAlive (p0);
			return __ret;
		}

		/// <summary>
		/// Wraps an existing Java reference, with transfer deciding who owns it.
		/// </summary>
		internal HeapAnalyzer (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

	}
}
