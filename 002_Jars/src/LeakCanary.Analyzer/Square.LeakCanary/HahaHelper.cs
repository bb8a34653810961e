/*
 * Calls two static Java predicates on any Java object and returns their boolean results to .NET.
 * Each method looks up and caches its method ID on first use. It then passes the object as the
 * only JNI argument and calls the static method on the class resolved by class_ref.
 */
using System;
using System.Runtime.CompilerServices;
using Android.Runtime;
using Java.Interop;
using Java.Lang;

namespace Square.LeakCanary
{
	// Metadata.xml XPath class reference: path="/api/package[@name='com.squareup.leakcanary']/class[@name='HahaHelper']"
	[global::Android.Runtime.Register ("com/squareup/leakcanary/HahaHelper", DoNotGenerateAcw=true)]
	public sealed class HahaHelper : global::Java.Lang.Object {

		/// <summary>
		/// Class handle that FindClass fills on the first use of class_ref and reuses after that.
		/// </summary>
		internal static IntPtr java_class_handle;
		internal static IntPtr class_ref {
			get {
				return JNIEnv.FindClass ("com/squareup/leakcanary/HahaHelper", ref java_class_handle);
			}
		}

		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		protected override global::System.Type ThresholdType {
			get { return typeof (HahaHelper); }
		}

		static IntPtr id_isPrimitiveOrWrapperArray_Ljava_lang_Object_;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.squareup.leakcanary']/class[@name='HahaHelper']/method[@name='isPrimitiveOrWrapperArray' and count(parameter)=1 and parameter[1][@type='java.lang.Object']]"
		[Register ("isPrimitiveOrWrapperArray", "(Ljava/lang/Object;)Z", "")]
		public static unsafe bool IsPrimitiveOrWrapperArray (global::Java.Lang.Object p0)
		{
			// The signature "(Ljava/lang/Object;)Z" means one object parameter and a boolean
			// result.
			if (id_isPrimitiveOrWrapperArray_Ljava_lang_Object_ == IntPtr.Zero)
				id_isPrimitiveOrWrapperArray_Ljava_lang_Object_ = JNIEnv.GetStaticMethodID (class_ref, "isPrimitiveOrWrapperArray", "(Ljava/lang/Object;)Z");
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0);
			// CallStaticBooleanMethod returns a plain bool, so there is no local reference to wrap
			// or free.
			bool __ret = JNIEnv.CallStaticBooleanMethod  (class_ref, id_isPrimitiveOrWrapperArray_Ljava_lang_Object_, __args);
			// Keeps p0's wrapper alive until the Java call has finished with its handle.
			GC.KeepAlive (p0);
			return __ret;
		}

		static IntPtr id_isPrimitiveWrapper_Ljava_lang_Object_;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.squareup.leakcanary']/class[@name='HahaHelper']/method[@name='isPrimitiveWrapper' and count(parameter)=1 and parameter[1][@type='java.lang.Object']]"
		[Register ("isPrimitiveWrapper", "(Ljava/lang/Object;)Z", "")]
		public static unsafe bool IsPrimitiveWrapper (global::Java.Lang.Object p0)
		{
			// Follows the same steps as IsPrimitiveOrWrapperArray; only the Java method name
			// differs.
			if (id_isPrimitiveWrapper_Ljava_lang_Object_ == IntPtr.Zero)
				id_isPrimitiveWrapper_Ljava_lang_Object_ = JNIEnv.GetStaticMethodID (class_ref, "isPrimitiveWrapper", "(Ljava/lang/Object;)Z");
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0);
			bool __ret = JNIEnv.CallStaticBooleanMethod  (class_ref, id_isPrimitiveWrapper_Ljava_lang_Object_, __args);
			GC.KeepAlive (p0);
			return __ret;
		}

		/// <summary>
		/// Wraps an existing Java reference, with transfer deciding who owns it.
		/// </summary>
		internal HahaHelper (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

	}
}
