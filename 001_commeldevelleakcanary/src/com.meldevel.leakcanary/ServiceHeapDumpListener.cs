/*
 * Wraps a Java heap dump listener class. It lets .NET code create a listener from a Context and a
 * Java Class, then pass heap dumps to the listener's analyze method. Construction takes one of two
 * JNI paths, depending on whether the runtime type is this class or a .NET subclass.
 */
using System;
using Android.Runtime;

namespace Square.LeakCanary {
	[global::Android.Runtime.RegisterAttribute ("com/meldevel/leakcanary/ServiceHeapDumpListener", DoNotGenerateAcw=true)]
	public sealed class ServiceHeapDumpListener : global::Java.Lang.Object, global::Square.LeakCanary.HeapDump.IListener {
		internal static IntPtr java_class_handle;
		internal static IntPtr class_ref {
			get {
				return JNIEnv.FindClass ("com/meldevel/leakcanary/ServiceHeapDumpListener", ref java_class_handle);
			}
		}

		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		protected override global::System.Type ThresholdType {
			get { return typeof (ServiceHeapDumpListener); }
		}

		/// <summary>
		/// Wraps an existing Java reference, with ownership decided by the transfer argument.
		/// </summary>
		internal ServiceHeapDumpListener (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		static IntPtr id_ctor_Landroid_content_Context_Ljava_lang_Class_;
		[global::Android.Runtime.RegisterAttribute (".ctor", "(Landroid/content/Context;Ljava/lang/Class;)V", "")]
		public unsafe ServiceHeapDumpListener (global::Android.Content.Context p0, global::Java.Lang.Class p1)
			: base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// The base constructor received no handle, so the Java object is created below; if a
			// handle is already set, construction stops here.
			if (Handle != IntPtr.Zero)
				return;

			JValue* __args = stackalloc JValue [2];
			__args [0] = new JValue (p0);
			__args [1] = new JValue (p1);
			// For a subclass, the Java peer is created from the runtime .NET type rather than from
			// this class's constructor ID, so the object made on the Java side matches the
			// subclass.
			if (GetType () != typeof (ServiceHeapDumpListener)) {
				SetHandle (
						JNIEnv.StartCreateInstance (GetType (), "(Landroid/content/Context;Ljava/lang/Class;)V", __args),
						JniHandleOwnership.TransferLocalRef);
				JNIEnv.FinishCreateInstance (Handle, "(Landroid/content/Context;Ljava/lang/Class;)V", __args);
				return;
			}

			// The constructor ID is looked up on the class once and cached in a static field.
			if (id_ctor_Landroid_content_Context_Ljava_lang_Class_ == IntPtr.Zero)
				id_ctor_Landroid_content_Context_Ljava_lang_Class_ = JNIEnv.GetMethodID (class_ref, "<init>", "(Landroid/content/Context;Ljava/lang/Class;)V");
			SetHandle (
					JNIEnv.StartCreateInstance (class_ref, id_ctor_Landroid_content_Context_Ljava_lang_Class_, __args),
					JniHandleOwnership.TransferLocalRef);
			JNIEnv.FinishCreateInstance (Handle, class_ref, id_ctor_Landroid_content_Context_Ljava_lang_Class_, __args);
			GC.KeepAlive (p0);
			GC.KeepAlive (p1);
		}

		static IntPtr id_analyze_Lcom_meldevel_leakcanary_HeapDump_;
		[global::Android.Runtime.RegisterAttribute ("analyze", "(Lcom/meldevel/leakcanary/HeapDump;)V", "")]
		public unsafe void Analyze (global::Square.LeakCanary.HeapDump p0)
		{
			if (id_analyze_Lcom_meldevel_leakcanary_HeapDump_ == IntPtr.Zero)
				id_analyze_Lcom_meldevel_leakcanary_HeapDump_ = JNIEnv.GetMethodID (class_ref, "analyze", "(Lcom/meldevel/leakcanary/HeapDump;)V");
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0);
			// Calls analyze on the wrapped Java object; p0 is kept alive until the call returns.
			JNIEnv.CallVoidMethod  (((global::Java.Lang.Object) this).Handle, id_analyze_Lcom_meldevel_leakcanary_HeapDump_, __args);
			GC.KeepAlive (p0);
		}

	}
}
