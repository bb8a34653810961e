/*
 * Exposes static methods of a Java class to .NET. These methods install the watcher on an
 * Application, build a watcher, check whether the current process is the analyzer, format leak
 * details into a string, and configure the leak display activity. Each method follows the same
 * pattern: it resolves the class reference and looks up the static method ID once, caching it in a
 * static field. It then packs the arguments into a stack-allocated JValue array, calls through
 * JNIEnv, wraps the result, and keeps managed arguments alive until the call returns. The class
 * has no public constructor, so code uses it through these static members.
 */
using System;
using Android.Runtime;

namespace Square.LeakCanary {
	[global::Android.Runtime.RegisterAttribute("com/meldevel/leakcanary/LeakCanary", DoNotGenerateAcw=true)]
	public sealed class LeakCanaryXamarin : global::Java.Lang.Object {
		internal static IntPtr java_class_handle;
		/// <summary>
		/// FindClass with the ref field resolves the Java class on first access and stores it in
		/// java_class_handle, so later reads reuse it.
		/// </summary>
		internal static IntPtr class_ref {
			get {
				return JNIEnv.FindClass ("com/meldevel/leakcanary/LeakCanary", ref java_class_handle);
			}
		}

		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		protected override global::System.Type ThresholdType {
			get { return typeof (LeakCanaryXamarin); }
		}

		/// <summary>
		/// Wraps an existing Java reference; the JniHandleOwnership value decides whether this
		/// wrapper takes over freeing it.
		/// </summary>
		internal LeakCanaryXamarin (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		static IntPtr id_enableDisplayLeakActivity_Landroid_content_Context_;
		[global::Android.Runtime.RegisterAttribute ("enableDisplayLeakActivity", "(Landroid/content/Context;)V", "")]
		public unsafe static void EnableDisplayLeakActivity (global::Android.Content.Context p0)
		{
			if (id_enableDisplayLeakActivity_Landroid_content_Context_ == IntPtr.Zero)
				id_enableDisplayLeakActivity_Landroid_content_Context_ = JNIEnv.GetStaticMethodID (class_ref, "enableDisplayLeakActivity", "(Landroid/content/Context;)V");
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0);
			JNIEnv.CallStaticVoidMethod  (class_ref, id_enableDisplayLeakActivity_Landroid_content_Context_, __args);
			// Keeps p0 reachable until the Java call has finished, so its handle cannot be
			// collected while Java is still using it.
			GC.KeepAlive (p0);
		}

		static IntPtr id_install_Landroid_app_Application_;
		[global::Android.Runtime.RegisterAttribute ("install", "(Landroid/app/Application;)Lcom/meldevel/leakcanary/RefWatcher;", "")]
		public unsafe static global::Square.LeakCanary.RefWatcher Install (global::Android.App.Application p0)
		{
			if (id_install_Landroid_app_Application_ == IntPtr.Zero)
				id_install_Landroid_app_Application_ = JNIEnv.GetStaticMethodID (class_ref, "install", "(Landroid/app/Application;)Lcom/meldevel/leakcanary/RefWatcher;");
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0);
			// The returned local reference is transferred to the RefWatcher wrapper, which becomes
			// the managed return value.
			global::Square.LeakCanary.RefWatcher __ret = global::Java.Lang.Object.GetObject<global::Square.LeakCanary.RefWatcher> (JNIEnv.CallStaticObjectMethod  (class_ref, id_install_Landroid_app_Application_, __args), JniHandleOwnership.TransferLocalRef);
			GC.KeepAlive (p0);
			return __ret;
		}

		static IntPtr id_isInAnalyzerProcess_Landroid_content_Context_;
		[global::Android.Runtime.RegisterAttribute ("isInAnalyzerProcess", "(Landroid/content/Context;)Z", "")]
		public unsafe static bool IsInAnalyzerProcess (global::Android.Content.Context p0)
		{
			if (id_isInAnalyzerProcess_Landroid_content_Context_ == IntPtr.Zero)
				id_isInAnalyzerProcess_Landroid_content_Context_ = JNIEnv.GetStaticMethodID (class_ref, "isInAnalyzerProcess", "(Landroid/content/Context;)Z");
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0);
			// A Java boolean comes back as a plain bool, so there is no reference to release.
			bool __ret = JNIEnv.CallStaticBooleanMethod (class_ref, id_isInAnalyzerProcess_Landroid_content_Context_, __args);
			GC.KeepAlive (p0);
			return __ret;
		}

		static IntPtr id_leakInfo_Landroid_content_Context_Lcom_meldevel_leakcanary_HeapDump_Lcom_meldevel_leakcanary_AnalysisResult_Z;
		[global::Android.Runtime.RegisterAttribute ("leakInfo", "(Landroid/content/Context;Lcom/meldevel/leakcanary/HeapDump;Lcom/meldevel/leakcanary/AnalysisResult;Z)Ljava/lang/String;", "")]
		public unsafe static string LeakInfo (global::Android.Content.Context p0, global::Square.LeakCanary.HeapDump p1, global::Square.LeakCanary.AnalysisResult p2, bool p3)
		{
			if (id_leakInfo_Landroid_content_Context_Lcom_meldevel_leakcanary_HeapDump_Lcom_meldevel_leakcanary_AnalysisResult_Z == IntPtr.Zero)
				id_leakInfo_Landroid_content_Context_Lcom_meldevel_leakcanary_HeapDump_Lcom_meldevel_leakcanary_AnalysisResult_Z = JNIEnv.GetStaticMethodID (class_ref, "leakInfo", "(Landroid/content/Context;Lcom/meldevel/leakcanary/HeapDump;Lcom/meldevel/leakcanary/AnalysisResult;Z)Ljava/lang/String;");
			// The four slots follow the order of the JNI signature: Context, HeapDump,
			// AnalysisResult, then the bool flag.
			JValue* __args = stackalloc JValue [4];
			__args [0] = new JValue (p0);
			__args [1] = new JValue (p1);
			__args [2] = new JValue (p2);
			__args [3] = new JValue (p3);
			// GetString turns the returned Java string into a .NET string and takes over the
			// returned local reference.
			string __ret = JNIEnv.GetString (JNIEnv.CallStaticObjectMethod  (class_ref, id_leakInfo_Landroid_content_Context_Lcom_meldevel_leakcanary_HeapDump_Lcom_meldevel_leakcanary_AnalysisResult_Z, __args), JniHandleOwnership.TransferLocalRef);
			// Only the three object arguments are kept alive, because the bool is passed by value
			// in its JValue.
			GC.KeepAlive (p0);
			GC.KeepAlive (p1);
			GC.KeepAlive (p2);
			return __ret;
		}

		static IntPtr id_refWatcher_Landroid_content_Context_;
		[global::Android.Runtime.RegisterAttribute ("refWatcher", "(Landroid/content/Context;)Lcom/meldevel/leakcanary/AndroidRefWatcherBuilder;", "")]
		public unsafe static global::Square.LeakCanary.AndroidRefWatcherBuilder RefWatcher (global::Android.Content.Context p0)
		{
			if (id_refWatcher_Landroid_content_Context_ == IntPtr.Zero)
				id_refWatcher_Landroid_content_Context_ = JNIEnv.GetStaticMethodID (class_ref, "refWatcher", "(Landroid/content/Context;)Lcom/meldevel/leakcanary/AndroidRefWatcherBuilder;");
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0);
			// Returns a builder wrapper for the given context; TransferLocalRef gives the wrapper
			// ownership of the returned reference.
			global::Square.LeakCanary.AndroidRefWatcherBuilder __ret = global::Java.Lang.Object.GetObject<global::Square.LeakCanary.AndroidRefWatcherBuilder> (JNIEnv.CallStaticObjectMethod  (class_ref, id_refWatcher_Landroid_content_Context_, __args), JniHandleOwnership.TransferLocalRef);
			GC.KeepAlive (p0);
			return __ret;
		}

		static IntPtr id_setDisplayLeakActivityDirectoryProvider_Lcom_meldevel_leakcanary_LeakDirectoryProvider_;
		[global::Android.Runtime.RegisterAttribute ("setDisplayLeakActivityDirectoryProvider", "(Lcom/meldevel/leakcanary/LeakDirectoryProvider;)V", "")]
		public unsafe static void SetDisplayLeakActivityDirectoryProvider (global::Square.LeakCanary.ILeakDirectoryProvider p0)
		{
			if (id_setDisplayLeakActivityDirectoryProvider_Lcom_meldevel_leakcanary_LeakDirectoryProvider_ == IntPtr.Zero)
				id_setDisplayLeakActivityDirectoryProvider_Lcom_meldevel_leakcanary_LeakDirectoryProvider_ = JNIEnv.GetStaticMethodID (class_ref, "setDisplayLeakActivityDirectoryProvider", "(Lcom/meldevel/leakcanary/LeakDirectoryProvider;)V");
			JValue* __args = stackalloc JValue [1];
			// JValue takes the interface's Java handle, so a .NET implementation reaches Java as
			// its peer object.
			__args [0] = new JValue (p0);
			JNIEnv.CallStaticVoidMethod  (class_ref, id_setDisplayLeakActivityDirectoryProvider_Lcom_meldevel_leakcanary_LeakDirectoryProvider_, __args);
			GC.KeepAlive (p0);
		}

	}
}
