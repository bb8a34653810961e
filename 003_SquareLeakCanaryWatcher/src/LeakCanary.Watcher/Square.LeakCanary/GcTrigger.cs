/*
 * Binds a Java class into .NET through JNI: the abstract GcTrigger exposes the static field
 * DEFAULT, and IGcTriggerInvoker wraps a Java instance and forwards RunGc to Java's runGc. Field
 * and method IDs are looked up on first use and cached. The invoker checks the handle's type,
 * holds a global reference to the instance's runtime class until Dispose, and resolves runGc
 * against that class. n_RunGc calls RunGc on the managed object that a Java handle maps to.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Square.LeakCanary
{
	[global::Android.Runtime.Register ("com/squareup/leakcanary/GcTrigger", DoNotGenerateAcw=true)]
	public abstract class GcTrigger : global::Java.Lang.Object
	{
		/// <summary>
		/// Zero until Default is first read.
		/// </summary>
		static IntPtr DEFAULT_jfieldId;

		internal GcTrigger ()
		{
		}

		[Register ("DEFAULT")]
		public static global::Square.LeakCanary.IGcTrigger Default {
			get {
				if (DEFAULT_jfieldId == IntPtr.Zero)
					DEFAULT_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "DEFAULT", "Lcom/squareup/leakcanary/GcTrigger;");
				// The wrapper takes ownership of the local reference returned for DEFAULT.
				return global::Java.Lang.Object.GetObject<global::Square.LeakCanary.IGcTrigger> (JNIEnv.GetStaticObjectField (class_ref, DEFAULT_jfieldId), JniHandleOwnership.TransferLocalRef);
			}
		}

		static readonly IntPtr class_ref = JNIEnv.FindClass ("com/squareup/leakcanary/GcTrigger");} 
	[Register ("com/squareup/leakcanary/GcTrigger", DoNotGenerateAcw=true)]
	[Obsolete ("Use the 'GcTrigger' type. This type will be removed in a future release.")]
	public abstract class GcTriggerConsts : global::Square.LeakCanary.GcTrigger {

		/// <summary>
		/// Private constructor on an abstract type: no instance or outside subclass can exist.
		/// </summary>
		private GcTriggerConsts ()
		{
		}
	}
	[global::Android.Runtime.Register ("com/squareup/leakcanary/GcTrigger", DoNotGenerateAcw=true)]
	internal class IGcTriggerInvoker : global::Java.Lang.Object, IGcTrigger {

		/// <summary>
		/// Global reference to the wrapped object's runtime class, released in Dispose.
		/// </summary>
		IntPtr class_ref;

		static Delegate cb_runGc;

		/// <summary>
		/// Per-instance, because the ID resolves against this instance's class_ref.
		/// </summary>
		IntPtr id_runGc;

		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		protected override global::System.Type ThresholdType {
			get { return typeof (IGcTriggerInvoker); }
		}

		public static IGcTrigger GetObject (IntPtr handle, JniHandleOwnership transfer)
		{
			return global::Java.Lang.Object.GetObject<IGcTrigger> (handle, transfer);
		}

		static IntPtr Validate (IntPtr handle)
		{
			// Throws InvalidCastException naming the handle's real class if it is not a GcTrigger.
			if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
				throw new InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
						JNIEnv.GetClassNameFromInstance (handle), "com.squareup.leakcanary.GcTrigger"));
			return handle;
		}

		protected override void Dispose (bool disposing)
		{
			// Zeroing guards against releasing the reference twice.
			if (this.class_ref != IntPtr.Zero)
				JNIEnv.DeleteGlobalRef (this.class_ref);
			this.class_ref = IntPtr.Zero;
			base.Dispose (disposing);
		}

		public IGcTriggerInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
		{
			// The local class reference is freed once a global copy is held.
			var __class = JNIEnv.GetObjectClass (Handle);
			this.class_ref = JNIEnv.NewGlobalRef (__class);
			JNIEnv.DeleteLocalRef (__class);
		}

		static Delegate GetRunGcHandler ()
		{
			if (cb_runGc == null)
				cb_runGc = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_RunGc);
			return cb_runGc;
		}

		static void n_RunGc (IntPtr jnienv, IntPtr native__this)
		{
			// The handle stays owned by the caller.
			Square.LeakCanary.IGcTrigger __this = global::Java.Lang.Object.GetObject<Square.LeakCanary.IGcTrigger> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.RunGc ();
		}

		public void RunGc ()
		{
			if (id_runGc == IntPtr.Zero)
				id_runGc = JNIEnv.GetMethodID (class_ref, "runGc", "()V");
			// "()V" means the method takes no arguments and returns nothing.
			JNIEnv.CallVoidMethod (Handle,  id_runGc);
		}

		/// <summary>
		/// Static class handle used only for the type check in Validate.
		/// </summary>
		static readonly IntPtr java_class_ref = JNIEnv.FindClass ("com/squareup/leakcanary/GcTrigger");
	}
}
