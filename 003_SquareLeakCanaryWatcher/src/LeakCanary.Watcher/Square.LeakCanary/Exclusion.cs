/*
 * Wraps a serializable Java object with four instance fields: the boolean alwaysExclude and the
 * strings matching, name and reason. Each property reads or writes the Java field directly through
 * JNI on every access, so the values are never cached on the managed side. Field IDs resolve
 * against class_ref on first use and are kept in static fields that all instances share. Instances
 * come only from the internal constructor, which wraps an existing Java reference.
 */
using System;
using Android.Runtime;
using Java.Interop;
using Java.IO;
using Java.Lang;

namespace Square.LeakCanary
{
	[Register ("com/squareup/leakcanary/Exclusion", DoNotGenerateAcw=true)]
	public sealed class Exclusion : global::Java.Lang.Object, global::Java.IO.ISerializable
	{
		static IntPtr alwaysExclude_jfieldId;

		[Register ("alwaysExclude")]
		public bool AlwaysExclude {
			get {
				// The getter and the setter both make this check, so whichever runs first does the
				// lookup.
				if (alwaysExclude_jfieldId == IntPtr.Zero)
					alwaysExclude_jfieldId = JNIEnv.GetFieldID (class_ref, "alwaysExclude", "Z");
				return JNIEnv.GetBooleanField (Handle, alwaysExclude_jfieldId);
			}
			set {
				if (alwaysExclude_jfieldId == IntPtr.Zero)
					alwaysExclude_jfieldId = JNIEnv.GetFieldID (class_ref, "alwaysExclude", "Z");
				JNIEnv.SetField (Handle, alwaysExclude_jfieldId, value);
			}
		}

		static IntPtr matching_jfieldId;

		[Register ("matching")]
		public string Matching {
			get {
				if (matching_jfieldId == IntPtr.Zero)
					matching_jfieldId = JNIEnv.GetFieldID (class_ref, "matching", "Ljava/lang/String;");
				// Converts the Java string to a .NET string and, through TransferLocalRef, frees
				// the local reference that GetObjectField returned.
				return JNIEnv.GetString (JNIEnv.GetObjectField (Handle, matching_jfieldId), JniHandleOwnership.TransferLocalRef);
			}
			set {
				if (matching_jfieldId == IntPtr.Zero)
					matching_jfieldId = JNIEnv.GetFieldID (class_ref, "matching", "Ljava/lang/String;");
				// NewString makes a local reference, and the finally block deletes it even if
				// SetField throws, so repeated sets do not pile up local references.
				IntPtr jnew_matching = JNIEnv.NewString (value);
				try {
					JNIEnv.SetField (Handle, matching_jfieldId, jnew_matching);
				} finally {
					JNIEnv.DeleteLocalRef (jnew_matching);
				}
			}
		}

		static IntPtr name_jfieldId;

		[Register ("name")]
		public string Name {
			get {
				if (name_jfieldId == IntPtr.Zero)
					name_jfieldId = JNIEnv.GetFieldID (class_ref, "name", "Ljava/lang/String;");
				return JNIEnv.GetString (JNIEnv.GetObjectField (Handle, name_jfieldId), JniHandleOwnership.TransferLocalRef);
			}
			set {
				if (name_jfieldId == IntPtr.Zero)
					name_jfieldId = JNIEnv.GetFieldID (class_ref, "name", "Ljava/lang/String;");
				// Same pattern as Matching: the temporary Java string is released once it is
				// stored in the field.
				IntPtr jnew_name = JNIEnv.NewString (value);
				try {
					JNIEnv.SetField (Handle, name_jfieldId, jnew_name);
				} finally {
					JNIEnv.DeleteLocalRef (jnew_name);
				}
			}
		}

		static IntPtr reason_jfieldId;

		[Register ("reason")]
		public string Reason {
			get {
				if (reason_jfieldId == IntPtr.Zero)
					reason_jfieldId = JNIEnv.GetFieldID (class_ref, "reason", "Ljava/lang/String;");
				return JNIEnv.GetString (JNIEnv.GetObjectField (Handle, reason_jfieldId), JniHandleOwnership.TransferLocalRef);
			}
			set {
				if (reason_jfieldId == IntPtr.Zero)
					reason_jfieldId = JNIEnv.GetFieldID (class_ref, "reason", "Ljava/lang/String;");
				// Same pattern as Matching: the temporary Java string is released once it is
				// stored in the field.
				IntPtr jnew_reason = JNIEnv.NewString (value);
				try {
					JNIEnv.SetField (Handle, reason_jfieldId, jnew_reason);
				} finally {
					JNIEnv.DeleteLocalRef (jnew_reason);
				}
			}
		}

		internal static IntPtr java_class_handle;
		/// <summary>
		/// java_class_handle is passed by ref, so the class found on the first call is kept there
		/// and reused.
		/// </summary>
		internal static IntPtr class_ref {
			get {
				return JNIEnv.FindClass ("com/squareup/leakcanary/Exclusion", ref java_class_handle);
			}
		}

		/// <summary>
		/// Reports the Java class and .NET type that this wrapper binds.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		protected override global::System.Type ThresholdType {
			get { return typeof (Exclusion); }
		}

		/// <summary>
		/// transfer says whether the wrapper takes ownership of javaReference.
		/// </summary>
		internal Exclusion (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}
	}
}
