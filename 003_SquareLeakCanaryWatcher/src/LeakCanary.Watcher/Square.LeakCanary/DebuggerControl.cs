/*
 * Binds a Java class into .NET through JNI: the abstract DebuggerControl exposes the Java static
 * field NONE, and IDebuggerControlInvoker wraps any Java instance of that class and forwards
 * IsDebuggerAttached to Java's isDebuggerAttached. Field and method IDs are looked up on first use
 * and then cached. The invoker's constructor first checks the handle's type and then keeps a
 * global reference to the object's runtime class, which Dispose releases. n_IsDebuggerAttached
 * works in the other direction, reading the property from the managed object behind a Java handle.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Square.LeakCanary
{
	[Register ("com/squareup/leakcanary/DebuggerControl", DoNotGenerateAcw=true)]
	public abstract class DebuggerControl : global::Java.Lang.Object
	{
		/// <summary>
		/// Zero until None is first read; after that it holds the resolved static field ID.
		/// </summary>
		static IntPtr NONE_jfieldId;

		internal DebuggerControl ()
		{
		}

		[Register ("NONE")]
		public static global::Square.LeakCanary.IDebuggerControl None {
			get {
				// class_ref is a static initializer, so it is set before this getter can run.
				if (NONE_jfieldId == IntPtr.Zero)
					NONE_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "NONE", "Lcom/squareup/leakcanary/DebuggerControl;");
				// TransferLocalRef passes ownership of the local reference returned by
				// GetStaticObjectField to the wrapper.
				return global::Java.Lang.Object.GetObject<global::Square.LeakCanary.IDebuggerControl> (JNIEnv.GetStaticObjectField (class_ref, NONE_jfieldId), JniHandleOwnership.TransferLocalRef);
			}
		}

		static readonly IntPtr class_ref = JNIEnv.FindClass ("com/squareup/leakcanary/DebuggerControl");} 
	[Register ("com/squareup/leakcanary/DebuggerControl", DoNotGenerateAcw=true)]
	[Obsolete ("Use the 'DebuggerControl' type. This type will be removed in a future release.")]
	public abstract class DebuggerControlConsts : global::Square.LeakCanary.DebuggerControl {

		/// <summary>
		/// With a private constructor on an abstract type, nothing can instantiate or derive from
		/// it.
		/// </summary>
		private DebuggerControlConsts ()
		{
		}
	}
	[Register ("com/squareup/leakcanary/DebuggerControl", DoNotGenerateAcw=true)]
	internal class IDebuggerControlInvoker : global::Java.Lang.Object, IDebuggerControl {

		/// <summary>
		/// Holds a global reference to the wrapped object's runtime class, not the declared class;
		/// method lookups resolve against it.
		/// </summary>
		IntPtr class_ref;

		static Delegate cb_isDebuggerAttached;

		IntPtr id_isDebuggerAttached;

		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		protected override global::System.Type ThresholdType {
			get { return typeof (IDebuggerControlInvoker); }
		}

		public static IDebuggerControl GetObject (IntPtr handle, JniHandleOwnership transfer)
		{
			return global::Java.Lang.Object.GetObject<IDebuggerControl> (handle, transfer);
		}

		static IntPtr Validate (IntPtr handle)
		{
			// A mismatch throws, and the message names the actual Java class of the handle.
			if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
				throw new InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
						JNIEnv.GetClassNameFromInstance (handle), "com.squareup.leakcanary.DebuggerControl"));
			return handle;
		}

		protected override void Dispose (bool disposing)
		{
			// Zeroing after the delete makes a repeated Dispose skip the release.
			if (this.class_ref != IntPtr.Zero)
				JNIEnv.DeleteGlobalRef (this.class_ref);
			this.class_ref = IntPtr.Zero;
			base.Dispose (disposing);
		}

		public IDebuggerControlInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
		{
			// GetObjectClass returns a local reference, which is promoted to a global one so it
			// outlives the current JNI frame.
			var __class = JNIEnv.GetObjectClass (Handle);
			this.class_ref = JNIEnv.NewGlobalRef (__class);
			JNIEnv.DeleteLocalRef (__class);
		}

		static Delegate GetIsDebuggerAttachedHandler ()
		{
			if (cb_isDebuggerAttached == null)
				cb_isDebuggerAttached = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, bool>) n_IsDebuggerAttached);
			return cb_isDebuggerAttached;
		}

		static bool n_IsDebuggerAttached (IntPtr jnienv, IntPtr native__this)
		{
			// DoNotTransfer leaves ownership of native__this with the caller.
			Square.LeakCanary.IDebuggerControl __this = global::Java.Lang.Object.GetObject<Square.LeakCanary.IDebuggerControl> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.IsDebuggerAttached;
		}

		public bool IsDebuggerAttached {
			get {
				if (id_isDebuggerAttached == IntPtr.Zero)
					id_isDebuggerAttached = JNIEnv.GetMethodID (class_ref, "isDebuggerAttached", "()Z");
				// "()Z" is the JNI signature for a no-argument method returning boolean.
				return JNIEnv.CallBooleanMethod (Handle, id_isDebuggerAttached);
			}
		}

		/// <summary>
		/// Used only by Validate; it is separate from the per-instance class_ref.
		/// </summary>
		static readonly IntPtr java_class_ref = JNIEnv.FindClass ("com/squareup/leakcanary/DebuggerControl");
	}
}
