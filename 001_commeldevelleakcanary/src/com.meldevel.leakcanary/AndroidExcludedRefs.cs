/*
 * Exposes a Java enum of reference-path patterns to C# through JNI. Each static property reads one
 * enum constant from the Java class, and the static methods call the Java enum's builder
 * factories, its valueOf lookup and its values listing. All members share the lazily resolved
 * class handle from class_ref. Each member also keeps its own field or method id in a static
 * IntPtr that stays IntPtr.Zero until first use, so only the first access pays for the lookup.
 * Every Java object that comes back arrives as a JNI local reference and is passed to
 * Java.Lang.Object.GetObject or JNIEnv.GetArray with TransferLocalRef, so the managed side takes
 * over that reference.
 */
using System;
using Android.Runtime;

namespace Square.LeakCanary {

	/// <summary>
	/// A set of reference path patterns that indicate leaks that can be safely ignored.
	/// </summary>
	[global::Android.Runtime.RegisterAttribute ("com/squareup/leakcanary/AndroidExcludedRefs", DoNotGenerateAcw=true)]
	public abstract class AndroidExcludedRefs : global::Java.Lang.Enum {

		/// <summary>
		/// JNI field id for the ACCOUNT_MANAGER constant. IntPtr.Zero means it has not been looked
		/// up yet. Once set, it is reused for every later read, since nothing in this class clears
		/// it.
		/// </summary>
		static IntPtr ACCOUNT_MANAGER_jfieldId;

		/// <summary>
		/// The Register name links this property to the Java constant, and the name string passed
		/// to GetStaticFieldID below must spell that same constant exactly.
		/// </summary>
		[Register ("ACCOUNT_MANAGER")]
		public static global::Square.LeakCanary.AndroidExcludedRefs AccountManager {
			get {
				// Lazy lookup: the first read resolves the field name and the type descriptor
				// against the Java class, and later reads skip straight to fetching the value. The
				// descriptor must match the field's declared Java type exactly, or the lookup
				// fails.
				if (ACCOUNT_MANAGER_jfieldId == IntPtr.Zero)
					ACCOUNT_MANAGER_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "ACCOUNT_MANAGER", "Lcom/squareup/leakcanary/AndroidExcludedRefs;");
				// GetStaticObjectField returns a fresh local reference on every read.
				// TransferLocalRef hands that reference to the wrapper GetObject returns, so the
				// getter does not free it itself.
				return Java.Lang.Object.GetObject<global::Square.LeakCanary.AndroidExcludedRefs> (JNIEnv.GetStaticObjectField (class_ref, ACCOUNT_MANAGER_jfieldId), JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// Each constant needs its own cached id because JNI field ids identify one field, not the
		/// class as a whole.
		/// </summary>
		static IntPtr ACTIVITY_CHOOSE_MODEL_jfieldId;

		[Register ("ACTIVITY_CHOOSE_MODEL")]
		public static global::Square.LeakCanary.AndroidExcludedRefs ActivityChooseModel {
			get {
				// If GetStaticFieldID throws, the assignment never happens and the id stays zero,
				// so the next read of this property tries the lookup again.
				if (ACTIVITY_CHOOSE_MODEL_jfieldId == IntPtr.Zero)
					ACTIVITY_CHOOSE_MODEL_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "ACTIVITY_CHOOSE_MODEL", "Lcom/squareup/leakcanary/AndroidExcludedRefs;");
				return Java.Lang.Object.GetObject<global::Square.LeakCanary.AndroidExcludedRefs> (JNIEnv.GetStaticObjectField (class_ref, ACTIVITY_CHOOSE_MODEL_jfieldId), JniHandleOwnership.TransferLocalRef);
			}
		}

		static IntPtr ACTIVITY_CLIENT_RECORD__NEXT_IDLE_jfieldId;

		/// <summary>
		/// The Java name is used verbatim in both the Register attribute and the lookup string;
		/// changing one without the other breaks the binding of this property.
		/// </summary>
		[Register ("ACTIVITY_CLIENT_RECORD__NEXT_IDLE")]
		public static global::Square.LeakCanary.AndroidExcludedRefs ActivityClientRecordNextIdle {
			get {
				if (ACTIVITY_CLIENT_RECORD__NEXT_IDLE_jfieldId == IntPtr.Zero)
					ACTIVITY_CLIENT_RECORD__NEXT_IDLE_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "ACTIVITY_CLIENT_RECORD__NEXT_IDLE", "Lcom/squareup/leakcanary/AndroidExcludedRefs;");
				// Only the id is cached; the constant's value is read from the Java class each
				// time the property is accessed.
				return Java.Lang.Object.GetObject<global::Square.LeakCanary.AndroidExcludedRefs> (JNIEnv.GetStaticObjectField (class_ref, ACTIVITY_CLIENT_RECORD__NEXT_IDLE_jfieldId), JniHandleOwnership.TransferLocalRef);
			}
		}

		static IntPtr ACTIVITY_MANAGER_MCONTEXT_jfieldId;

		[Register ("ACTIVITY_MANAGER_MCONTEXT")]
		public static global::Square.LeakCanary.AndroidExcludedRefs ActivityManagerMcontext {
			get {
				if (ACTIVITY_MANAGER_MCONTEXT_jfieldId == IntPtr.Zero)
					ACTIVITY_MANAGER_MCONTEXT_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "ACTIVITY_MANAGER_MCONTEXT", "Lcom/squareup/leakcanary/AndroidExcludedRefs;");
				return Java.Lang.Object.GetObject<global::Square.LeakCanary.AndroidExcludedRefs> (JNIEnv.GetStaticObjectField (class_ref, ACTIVITY_MANAGER_MCONTEXT_jfieldId), JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// Cached handle to the Java class. It is filled in by JNIEnv.FindClass the first time
		/// class_ref is read and is shared by every field lookup, method lookup and call in this
		/// class.
		/// </summary>
		internal static IntPtr java_class_handle;

		/// <summary>
		/// Members go through this property instead of reading java_class_handle directly, so the
		/// class is resolved on demand. Passing the field by ref lets FindClass store the handle it
		/// finds and return the stored one on later calls.
		/// </summary>
		internal static IntPtr class_ref {
			get {
				return JNIEnv.FindClass ("com/squareup/leakcanary/AndroidExcludedRefs", ref java_class_handle);
			}
		}

		/// <summary>
		/// The order of these properties in C# has no effect on the Java side; Values() reports the
		/// constants in the Java enum's own declaration order.
		/// </summary>
		static IntPtr APP_WIDGET_HOST_CALLBACKS_jfieldId;

		[Register ("APP_WIDGET_HOST_CALLBACKS")]
		public static global::Square.LeakCanary.AndroidExcludedRefs AppWidgetHostCallbacks {
			get {
				if (APP_WIDGET_HOST_CALLBACKS_jfieldId == IntPtr.Zero)
					APP_WIDGET_HOST_CALLBACKS_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "APP_WIDGET_HOST_CALLBACKS", "Lcom/squareup/leakcanary/AndroidExcludedRefs;");
				return Java.Lang.Object.GetObject<global::Square.LeakCanary.AndroidExcludedRefs> (JNIEnv.GetStaticObjectField (class_ref, APP_WIDGET_HOST_CALLBACKS_jfieldId), JniHandleOwnership.TransferLocalRef);
			}
		}

		static IntPtr AUDIO_MANAGER_jfieldId;

		[Register ("AUDIO_MANAGER")]
		public static global::Square.LeakCanary.AndroidExcludedRefs AudioManager {
			get {
				// The IntPtr.Zero check is the only guard here, with no lock, so simultaneous
				// first reads from several threads each perform the lookup and each store the id
				// they got.
				if (AUDIO_MANAGER_jfieldId == IntPtr.Zero)
					AUDIO_MANAGER_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "AUDIO_MANAGER", "Lcom/squareup/leakcanary/AndroidExcludedRefs;");
				return Java.Lang.Object.GetObject<global::Square.LeakCanary.AndroidExcludedRefs> (JNIEnv.GetStaticObjectField (class_ref, AUDIO_MANAGER_jfieldId), JniHandleOwnership.TransferLocalRef);
			}
		}

		static IntPtr AUDIO_MANAGER__MCONTEXT_STATIC_jfieldId;

		[Register ("AUDIO_MANAGER__MCONTEXT_STATIC")]
		public static global::Square.LeakCanary.AndroidExcludedRefs AudioManagerMcontextStatic {
			get {
				// The descriptor is the same for every constant because all of them have the
				// enum's own type; only the field name differs from one property to the next.
				if (AUDIO_MANAGER__MCONTEXT_STATIC_jfieldId == IntPtr.Zero)
					AUDIO_MANAGER__MCONTEXT_STATIC_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "AUDIO_MANAGER__MCONTEXT_STATIC", "Lcom/squareup/leakcanary/AndroidExcludedRefs;");
				return Java.Lang.Object.GetObject<global::Square.LeakCanary.AndroidExcludedRefs> (JNIEnv.GetStaticObjectField (class_ref, AUDIO_MANAGER__MCONTEXT_STATIC_jfieldId), JniHandleOwnership.TransferLocalRef);
			}
		}

		static IntPtr AW_RESOURCE__SRESOURCES_jfieldId;

		[Register ("AW_RESOURCE__SRESOURCES")]
		public static global::Square.LeakCanary.AndroidExcludedRefs AwResourceSresources {
			get {
				if (AW_RESOURCE__SRESOURCES_jfieldId == IntPtr.Zero)
					AW_RESOURCE__SRESOURCES_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "AW_RESOURCE__SRESOURCES", "Lcom/squareup/leakcanary/AndroidExcludedRefs;");
				return Java.Lang.Object.GetObject<global::Square.LeakCanary.AndroidExcludedRefs> (JNIEnv.GetStaticObjectField (class_ref, AW_RESOURCE__SRESOURCES_jfieldId), JniHandleOwnership.TransferLocalRef);
			}
		}

		static IntPtr BLOCKING_QUEUE_jfieldId;

		[Register ("BLOCKING_QUEUE")]
		public static global::Square.LeakCanary.AndroidExcludedRefs BlockingQueue {
			get {
				// A name the loaded Java class does not declare makes this first read throw
				// instead of returning a value.
				if (BLOCKING_QUEUE_jfieldId == IntPtr.Zero)
					BLOCKING_QUEUE_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "BLOCKING_QUEUE", "Lcom/squareup/leakcanary/AndroidExcludedRefs;");
				return Java.Lang.Object.GetObject<global::Square.LeakCanary.AndroidExcludedRefs> (JNIEnv.GetStaticObjectField (class_ref, BLOCKING_QUEUE_jfieldId), JniHandleOwnership.TransferLocalRef);
			}
		}

		static IntPtr BUBBLE_POPUP_HELPER__SHELPER_jfieldId;

		[Register ("BUBBLE_POPUP_HELPER__SHELPER")]
		public static global::Square.LeakCanary.AndroidExcludedRefs BubblePopupHelperShelper {
			get {
				if (BUBBLE_POPUP_HELPER__SHELPER_jfieldId == IntPtr.Zero)
					BUBBLE_POPUP_HELPER__SHELPER_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "BUBBLE_POPUP_HELPER__SHELPER", "Lcom/squareup/leakcanary/AndroidExcludedRefs;");
				return Java.Lang.Object.GetObject<global::Square.LeakCanary.AndroidExcludedRefs> (JNIEnv.GetStaticObjectField (class_ref, BUBBLE_POPUP_HELPER__SHELPER_jfieldId), JniHandleOwnership.TransferLocalRef);
			}
		}

		static IntPtr CLIPBOARD_UI_MANAGER__SINSTANCE_jfieldId;

		[Register ("CLIPBOARD_UI_MANAGER__SINSTANCE")]
		public static global::Square.LeakCanary.AndroidExcludedRefs ClipboardUiManagerSinstance {
			get {
				if (CLIPBOARD_UI_MANAGER__SINSTANCE_jfieldId == IntPtr.Zero)
					CLIPBOARD_UI_MANAGER__SINSTANCE_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "CLIPBOARD_UI_MANAGER__SINSTANCE", "Lcom/squareup/leakcanary/AndroidExcludedRefs;");
				// Like its neighbours, this getter never returns a cached managed object; it asks
				// JNI for the current field value and wraps that.
				return Java.Lang.Object.GetObject<global::Square.LeakCanary.AndroidExcludedRefs> (JNIEnv.GetStaticObjectField (class_ref, CLIPBOARD_UI_MANAGER__SINSTANCE_jfieldId), JniHandleOwnership.TransferLocalRef);
			}
		}

		static IntPtr CONNECTIVITY_MANAGER__SINSTANCE_jfieldId;

		[Register ("CONNECTIVITY_MANAGER__SINSTANCE")]
		public static global::Square.LeakCanary.AndroidExcludedRefs ConnectivityManagerSinstance {
			get {
				if (CONNECTIVITY_MANAGER__SINSTANCE_jfieldId == IntPtr.Zero)
					CONNECTIVITY_MANAGER__SINSTANCE_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "CONNECTIVITY_MANAGER__SINSTANCE", "Lcom/squareup/leakcanary/AndroidExcludedRefs;");
				return Java.Lang.Object.GetObject<global::Square.LeakCanary.AndroidExcludedRefs> (JNIEnv.GetStaticObjectField (class_ref, CONNECTIVITY_MANAGER__SINSTANCE_jfieldId), JniHandleOwnership.TransferLocalRef);
			}
		}

		static IntPtr DEVICE_POLICY_MANAGER__SETTINGS_OBSERVER_jfieldId;

		[Register ("DEVICE_POLICY_MANAGER__SETTINGS_OBSERVER")]
		public static global::Square.LeakCanary.AndroidExcludedRefs DevicePolicyManagerSettingsObserver {
			get {
				if (DEVICE_POLICY_MANAGER__SETTINGS_OBSERVER_jfieldId == IntPtr.Zero)
					DEVICE_POLICY_MANAGER__SETTINGS_OBSERVER_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "DEVICE_POLICY_MANAGER__SETTINGS_OBSERVER", "Lcom/squareup/leakcanary/AndroidExcludedRefs;");
				return Java.Lang.Object.GetObject<global::Square.LeakCanary.AndroidExcludedRefs> (JNIEnv.GetStaticObjectField (class_ref, DEVICE_POLICY_MANAGER__SETTINGS_OBSERVER_jfieldId), JniHandleOwnership.TransferLocalRef);
			}
		}

		static IntPtr EDITTEXT_BLINK_MESSAGEQUEUE_jfieldId;

		[Register ("EDITTEXT_BLINK_MESSAGEQUEUE")]
		public static global::Square.LeakCanary.AndroidExcludedRefs EdittextBlinkMessagequeue {
			get {
				if (EDITTEXT_BLINK_MESSAGEQUEUE_jfieldId == IntPtr.Zero)
					EDITTEXT_BLINK_MESSAGEQUEUE_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "EDITTEXT_BLINK_MESSAGEQUEUE", "Lcom/squareup/leakcanary/AndroidExcludedRefs;");
				// The constant's meaning as an exclusion pattern is defined by the Java enum; this
				// property only reads the value and carries no pattern data of its own.
				return Java.Lang.Object.GetObject<global::Square.LeakCanary.AndroidExcludedRefs> (JNIEnv.GetStaticObjectField (class_ref, EDITTEXT_BLINK_MESSAGEQUEUE_jfieldId), JniHandleOwnership.TransferLocalRef);
			}
		}

		static IntPtr EVENT_RECEIVER__MMESSAGE_QUEUE_jfieldId;

		[Register ("EVENT_RECEIVER__MMESSAGE_QUEUE")]
		public static global::Square.LeakCanary.AndroidExcludedRefs EventReceiverMmessageQueue {
			get {
				if (EVENT_RECEIVER__MMESSAGE_QUEUE_jfieldId == IntPtr.Zero)
					EVENT_RECEIVER__MMESSAGE_QUEUE_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "EVENT_RECEIVER__MMESSAGE_QUEUE", "Lcom/squareup/leakcanary/AndroidExcludedRefs;");
				return Java.Lang.Object.GetObject<global::Square.LeakCanary.AndroidExcludedRefs> (JNIEnv.GetStaticObjectField (class_ref, EVENT_RECEIVER__MMESSAGE_QUEUE_jfieldId), JniHandleOwnership.TransferLocalRef);
			}
		}

		static IntPtr FINALIZER_WATCHDOG_DAEMON_jfieldId;

		[Register ("FINALIZER_WATCHDOG_DAEMON")]
		public static global::Square.LeakCanary.AndroidExcludedRefs FinalizerWatchdogDaemon {
			get {
				if (FINALIZER_WATCHDOG_DAEMON_jfieldId == IntPtr.Zero)
					FINALIZER_WATCHDOG_DAEMON_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "FINALIZER_WATCHDOG_DAEMON", "Lcom/squareup/leakcanary/AndroidExcludedRefs;");
				return Java.Lang.Object.GetObject<global::Square.LeakCanary.AndroidExcludedRefs> (JNIEnv.GetStaticObjectField (class_ref, FINALIZER_WATCHDOG_DAEMON_jfieldId), JniHandleOwnership.TransferLocalRef);
			}
		}

		static IntPtr INPUT_METHOD_MANAGER__ROOT_VIEW_jfieldId;

		[Register ("INPUT_METHOD_MANAGER__ROOT_VIEW")]
		public static global::Square.LeakCanary.AndroidExcludedRefs InputMethodManagerRootView {
			get {
				if (INPUT_METHOD_MANAGER__ROOT_VIEW_jfieldId == IntPtr.Zero)
					INPUT_METHOD_MANAGER__ROOT_VIEW_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "INPUT_METHOD_MANAGER__ROOT_VIEW", "Lcom/squareup/leakcanary/AndroidExcludedRefs;");
				// Two constants can share a prefix, like this one and the next, yet each still
				// needs its own lookup string, because JNI matches field names exactly.
				return Java.Lang.Object.GetObject<global::Square.LeakCanary.AndroidExcludedRefs> (JNIEnv.GetStaticObjectField (class_ref, INPUT_METHOD_MANAGER__ROOT_VIEW_jfieldId), JniHandleOwnership.TransferLocalRef);
			}
		}

		static IntPtr INPUT_METHOD_MANAGER__SERVED_VIEW_jfieldId;

		[Register ("INPUT_METHOD_MANAGER__SERVED_VIEW")]
		public static global::Square.LeakCanary.AndroidExcludedRefs InputMethodManagerServedView {
			get {
				if (INPUT_METHOD_MANAGER__SERVED_VIEW_jfieldId == IntPtr.Zero)
					INPUT_METHOD_MANAGER__SERVED_VIEW_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "INPUT_METHOD_MANAGER__SERVED_VIEW", "Lcom/squareup/leakcanary/AndroidExcludedRefs;");
				return Java.Lang.Object.GetObject<global::Square.LeakCanary.AndroidExcludedRefs> (JNIEnv.GetStaticObjectField (class_ref, INPUT_METHOD_MANAGER__SERVED_VIEW_jfieldId), JniHandleOwnership.TransferLocalRef);
			}
		}

		static IntPtr INSTRUMENTATION_RECOMMEND_ACTIVITY_jfieldId;

		[Register ("INSTRUMENTATION_RECOMMEND_ACTIVITY")]
		public static global::Square.LeakCanary.AndroidExcludedRefs InstrumentationRecommendActivity {
			get {
				if (INSTRUMENTATION_RECOMMEND_ACTIVITY_jfieldId == IntPtr.Zero)
					INSTRUMENTATION_RECOMMEND_ACTIVITY_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "INSTRUMENTATION_RECOMMEND_ACTIVITY", "Lcom/squareup/leakcanary/AndroidExcludedRefs;");
				return Java.Lang.Object.GetObject<global::Square.LeakCanary.AndroidExcludedRefs> (JNIEnv.GetStaticObjectField (class_ref, INSTRUMENTATION_RECOMMEND_ACTIVITY_jfieldId), JniHandleOwnership.TransferLocalRef);
			}
		}

		static IntPtr LAYOUT_TRANSITION_jfieldId;

		[Register ("LAYOUT_TRANSITION")]
		public static global::Square.LeakCanary.AndroidExcludedRefs LayoutTransition {
			get {
				if (LAYOUT_TRANSITION_jfieldId == IntPtr.Zero)
					LAYOUT_TRANSITION_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "LAYOUT_TRANSITION", "Lcom/squareup/leakcanary/AndroidExcludedRefs;");
				// Within this class, the simple name LayoutTransition refers to this property, so
				// any other type with that name has to be written with its full namespace here.
				return Java.Lang.Object.GetObject<global::Square.LeakCanary.AndroidExcludedRefs> (JNIEnv.GetStaticObjectField (class_ref, LAYOUT_TRANSITION_jfieldId), JniHandleOwnership.TransferLocalRef);
			}
		}

		static IntPtr LEAK_CANARY_THREAD_jfieldId;

		[Register ("LEAK_CANARY_THREAD")]
		public static global::Square.LeakCanary.AndroidExcludedRefs LeakCanaryThread {
			get {
				if (LEAK_CANARY_THREAD_jfieldId == IntPtr.Zero)
					LEAK_CANARY_THREAD_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "LEAK_CANARY_THREAD", "Lcom/squareup/leakcanary/AndroidExcludedRefs;");
				return Java.Lang.Object.GetObject<global::Square.LeakCanary.AndroidExcludedRefs> (JNIEnv.GetStaticObjectField (class_ref, LEAK_CANARY_THREAD_jfieldId), JniHandleOwnership.TransferLocalRef);
			}
		}

		static IntPtr MAIN_jfieldId;

		[Register ("MAIN")]
		public static global::Square.LeakCanary.AndroidExcludedRefs Main {
			get {
				if (MAIN_jfieldId == IntPtr.Zero)
					MAIN_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "MAIN", "Lcom/squareup/leakcanary/AndroidExcludedRefs;");
				// Within this class, the simple name Main likewise refers to this property rather
				// than to any other member or type named Main.
				return Java.Lang.Object.GetObject<global::Square.LeakCanary.AndroidExcludedRefs> (JNIEnv.GetStaticObjectField (class_ref, MAIN_jfieldId), JniHandleOwnership.TransferLocalRef);
			}
		}

		static IntPtr MAPPER_CLIENT_jfieldId;

		[Register ("MAPPER_CLIENT")]
		public static global::Square.LeakCanary.AndroidExcludedRefs MapperClient {
			get {
				if (MAPPER_CLIENT_jfieldId == IntPtr.Zero)
					MAPPER_CLIENT_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "MAPPER_CLIENT", "Lcom/squareup/leakcanary/AndroidExcludedRefs;");
				return Java.Lang.Object.GetObject<global::Square.LeakCanary.AndroidExcludedRefs> (JNIEnv.GetStaticObjectField (class_ref, MAPPER_CLIENT_jfieldId), JniHandleOwnership.TransferLocalRef);
			}
		}

		static IntPtr MEDIA_SCANNER_CONNECTION_jfieldId;

		[Register ("MEDIA_SCANNER_CONNECTION")]
		public static global::Square.LeakCanary.AndroidExcludedRefs MediaScannerConnection {
			get {
				if (MEDIA_SCANNER_CONNECTION_jfieldId == IntPtr.Zero)
					MEDIA_SCANNER_CONNECTION_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "MEDIA_SCANNER_CONNECTION", "Lcom/squareup/leakcanary/AndroidExcludedRefs;");
				return Java.Lang.Object.GetObject<global::Square.LeakCanary.AndroidExcludedRefs> (JNIEnv.GetStaticObjectField (class_ref, MEDIA_SCANNER_CONNECTION_jfieldId), JniHandleOwnership.TransferLocalRef);
			}
		}

		static IntPtr MEDIA_SESSION_LEGACY_HELPER__SINSTANCE_jfieldId;

		[Register ("MEDIA_SESSION_LEGACY_HELPER__SINSTANCE")]
		public static global::Square.LeakCanary.AndroidExcludedRefs MediaSessionLegacyHelperSinstance {
			get {
				if (MEDIA_SESSION_LEGACY_HELPER__SINSTANCE_jfieldId == IntPtr.Zero)
					MEDIA_SESSION_LEGACY_HELPER__SINSTANCE_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "MEDIA_SESSION_LEGACY_HELPER__SINSTANCE", "Lcom/squareup/leakcanary/AndroidExcludedRefs;");
				return Java.Lang.Object.GetObject<global::Square.LeakCanary.AndroidExcludedRefs> (JNIEnv.GetStaticObjectField (class_ref, MEDIA_SESSION_LEGACY_HELPER__SINSTANCE_jfieldId), JniHandleOwnership.TransferLocalRef);
			}
		}

		static IntPtr PERSONA_MANAGER_jfieldId;

		[Register ("PERSONA_MANAGER")]
		public static global::Square.LeakCanary.AndroidExcludedRefs PersonaManager {
			get {
				if (PERSONA_MANAGER_jfieldId == IntPtr.Zero)
					PERSONA_MANAGER_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "PERSONA_MANAGER", "Lcom/squareup/leakcanary/AndroidExcludedRefs;");
				return Java.Lang.Object.GetObject<global::Square.LeakCanary.AndroidExcludedRefs> (JNIEnv.GetStaticObjectField (class_ref, PERSONA_MANAGER_jfieldId), JniHandleOwnership.TransferLocalRef);
			}
		}

		static IntPtr RESOURCES__MCONTEXT_jfieldId;

		[Register ("RESOURCES__MCONTEXT")]
		public static global::Square.LeakCanary.AndroidExcludedRefs ResourcesMcontext {
			get {
				if (RESOURCES__MCONTEXT_jfieldId == IntPtr.Zero)
					RESOURCES__MCONTEXT_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "RESOURCES__MCONTEXT", "Lcom/squareup/leakcanary/AndroidExcludedRefs;");
				return Java.Lang.Object.GetObject<global::Square.LeakCanary.AndroidExcludedRefs> (JNIEnv.GetStaticObjectField (class_ref, RESOURCES__MCONTEXT_jfieldId), JniHandleOwnership.TransferLocalRef);
			}
		}

		static IntPtr SOFT_REFERENCES_jfieldId;

		[Register ("SOFT_REFERENCES")]
		public static global::Square.LeakCanary.AndroidExcludedRefs SoftReferences {
			get {
				if (SOFT_REFERENCES_jfieldId == IntPtr.Zero)
					SOFT_REFERENCES_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "SOFT_REFERENCES", "Lcom/squareup/leakcanary/AndroidExcludedRefs;");
				// The name passed to GetStaticFieldID has to be kept identical to the Register
				// name just above it.
				return Java.Lang.Object.GetObject<global::Square.LeakCanary.AndroidExcludedRefs> (JNIEnv.GetStaticObjectField (class_ref, SOFT_REFERENCES_jfieldId), JniHandleOwnership.TransferLocalRef);
			}
		}

		static IntPtr SPAN_CONTROLLER_jfieldId;

		[Register ("SPAN_CONTROLLER")]
		public static global::Square.LeakCanary.AndroidExcludedRefs SpanController {
			get {
				if (SPAN_CONTROLLER_jfieldId == IntPtr.Zero)
					SPAN_CONTROLLER_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "SPAN_CONTROLLER", "Lcom/squareup/leakcanary/AndroidExcludedRefs;");
				return Java.Lang.Object.GetObject<global::Square.LeakCanary.AndroidExcludedRefs> (JNIEnv.GetStaticObjectField (class_ref, SPAN_CONTROLLER_jfieldId), JniHandleOwnership.TransferLocalRef);
			}
		}

		static IntPtr SPEECH_RECOGNIZER_jfieldId;

		[Register ("SPEECH_RECOGNIZER")]
		public static global::Square.LeakCanary.AndroidExcludedRefs SpeechRecognizer {
			get {
				if (SPEECH_RECOGNIZER_jfieldId == IntPtr.Zero)
					SPEECH_RECOGNIZER_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "SPEECH_RECOGNIZER", "Lcom/squareup/leakcanary/AndroidExcludedRefs;");
				return Java.Lang.Object.GetObject<global::Square.LeakCanary.AndroidExcludedRefs> (JNIEnv.GetStaticObjectField (class_ref, SPEECH_RECOGNIZER_jfieldId), JniHandleOwnership.TransferLocalRef);
			}
		}

		static IntPtr SPELL_CHECKER_SESSION_jfieldId;

		[Register ("SPELL_CHECKER_SESSION")]
		public static global::Square.LeakCanary.AndroidExcludedRefs SpellCheckerSession {
			get {
				if (SPELL_CHECKER_SESSION_jfieldId == IntPtr.Zero)
					SPELL_CHECKER_SESSION_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "SPELL_CHECKER_SESSION", "Lcom/squareup/leakcanary/AndroidExcludedRefs;");
				return Java.Lang.Object.GetObject<global::Square.LeakCanary.AndroidExcludedRefs> (JNIEnv.GetStaticObjectField (class_ref, SPELL_CHECKER_SESSION_jfieldId), JniHandleOwnership.TransferLocalRef);
			}
		}

		static IntPtr SPEN_GESTURE_MANAGER_jfieldId;

		[Register ("SPEN_GESTURE_MANAGER")]
		public static global::Square.LeakCanary.AndroidExcludedRefs SpenGestureManager {
			get {
				if (SPEN_GESTURE_MANAGER_jfieldId == IntPtr.Zero)
					SPEN_GESTURE_MANAGER_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "SPEN_GESTURE_MANAGER", "Lcom/squareup/leakcanary/AndroidExcludedRefs;");
				return Java.Lang.Object.GetObject<global::Square.LeakCanary.AndroidExcludedRefs> (JNIEnv.GetStaticObjectField (class_ref, SPEN_GESTURE_MANAGER_jfieldId), JniHandleOwnership.TransferLocalRef);
			}
		}

		static IntPtr SYSTEM_SENSOR_MANAGER_LENOVO_jfieldId;

		[Register ("SYSTEM_SENSOR_MANAGER_LENOVO")]
		public static global::Square.LeakCanary.AndroidExcludedRefs SystemSensorManagerLenovo {
			get {
				if (SYSTEM_SENSOR_MANAGER_LENOVO_jfieldId == IntPtr.Zero)
					SYSTEM_SENSOR_MANAGER_LENOVO_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "SYSTEM_SENSOR_MANAGER_LENOVO", "Lcom/squareup/leakcanary/AndroidExcludedRefs;");
				// The lookup string here is used exactly as written, like every other constant
				// name in this class.
				return Java.Lang.Object.GetObject<global::Square.LeakCanary.AndroidExcludedRefs> (JNIEnv.GetStaticObjectField (class_ref, SYSTEM_SENSOR_MANAGER_LENOVO_jfieldId), JniHandleOwnership.TransferLocalRef);
			}
		}

		static IntPtr TEXT_LINE__SCACHED_jfieldId;

		[Register ("TEXT_LINE__SCACHED")]
		public static global::Square.LeakCanary.AndroidExcludedRefs TextLineScached {
			get {
				if (TEXT_LINE__SCACHED_jfieldId == IntPtr.Zero)
					TEXT_LINE__SCACHED_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "TEXT_LINE__SCACHED", "Lcom/squareup/leakcanary/AndroidExcludedRefs;");
				return Java.Lang.Object.GetObject<global::Square.LeakCanary.AndroidExcludedRefs> (JNIEnv.GetStaticObjectField (class_ref, TEXT_LINE__SCACHED_jfieldId), JniHandleOwnership.TransferLocalRef);
			}
		}

		static IntPtr TEXT_VIEW__MLAST_HOVERED_VIEW_jfieldId;

		[Register ("TEXT_VIEW__MLAST_HOVERED_VIEW")]
		public static global::Square.LeakCanary.AndroidExcludedRefs TextViewMlastHoveredView {
			get {
				if (TEXT_VIEW__MLAST_HOVERED_VIEW_jfieldId == IntPtr.Zero)
					TEXT_VIEW__MLAST_HOVERED_VIEW_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "TEXT_VIEW__MLAST_HOVERED_VIEW", "Lcom/squareup/leakcanary/AndroidExcludedRefs;");
				return Java.Lang.Object.GetObject<global::Square.LeakCanary.AndroidExcludedRefs> (JNIEnv.GetStaticObjectField (class_ref, TEXT_VIEW__MLAST_HOVERED_VIEW_jfieldId), JniHandleOwnership.TransferLocalRef);
			}
		}

		static IntPtr USER_MANAGER__SINSTANCE_jfieldId;

		[Register ("USER_MANAGER__SINSTANCE")]
		public static global::Square.LeakCanary.AndroidExcludedRefs UserManagerSinstance {
			get {
				if (USER_MANAGER__SINSTANCE_jfieldId == IntPtr.Zero)
					USER_MANAGER__SINSTANCE_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "USER_MANAGER__SINSTANCE", "Lcom/squareup/leakcanary/AndroidExcludedRefs;");
				return Java.Lang.Object.GetObject<global::Square.LeakCanary.AndroidExcludedRefs> (JNIEnv.GetStaticObjectField (class_ref, USER_MANAGER__SINSTANCE_jfieldId), JniHandleOwnership.TransferLocalRef);
			}
		}

		static IntPtr VIEW_CONFIGURATION__MCONTEXT_jfieldId;

		[Register ("VIEW_CONFIGURATION__MCONTEXT")]
		public static global::Square.LeakCanary.AndroidExcludedRefs ViewConfigurationMcontext {
			get {
				if (VIEW_CONFIGURATION__MCONTEXT_jfieldId == IntPtr.Zero)
					VIEW_CONFIGURATION__MCONTEXT_jfieldId = JNIEnv.GetStaticFieldID (class_ref, "VIEW_CONFIGURATION__MCONTEXT", "Lcom/squareup/leakcanary/AndroidExcludedRefs;");
				// Last of the constant accessors. A constant added to the Java enum appears in
				// Values() right away, but it can be read by name here only after a matching id
				// field, Register attribute and getter of this same shape are added.
				return Java.Lang.Object.GetObject<global::Square.LeakCanary.AndroidExcludedRefs> (JNIEnv.GetStaticObjectField (class_ref, VIEW_CONFIGURATION__MCONTEXT_jfieldId), JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// Reports the Java class this wrapper binds to the Java.Lang.Object base. It reuses
		/// class_ref, so the class is still resolved lazily.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		/// <summary>
		/// The managed type paired with ThresholdClass. Both name this class, so the base treats it
		/// as the binding for that Java enum.
		/// </summary>
		protected override global::System.Type ThresholdType {
			get { return typeof (AndroidExcludedRefs); }
		}

		/// <summary>
		/// Wraps an existing Java reference; transfer tells the base whether to take over, copy or
		/// leave the handle. The class is abstract, so instances come from derived types rather
		/// than direct construction.
		/// </summary>
		protected AndroidExcludedRefs (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		static IntPtr id_createAndroidDefaults;
		[Register ("createAndroidDefaults", "()Lcom/squareup/leakcanary/ExcludedRefs$Builder;", "")]
		public static global::Square.LeakCanary.ExcludedRefs.IBuilder CreateAndroidDefaults ()
		{
			// The descriptor "()L…Builder;" means the Java method takes no arguments and returns
			// the nested Builder type. The id lookup fails if either part differs from the Java
			// declaration.
			if (id_createAndroidDefaults == IntPtr.Zero)
				id_createAndroidDefaults = JNIEnv.GetStaticMethodID (class_ref, "createAndroidDefaults", "()Lcom/squareup/leakcanary/ExcludedRefs$Builder;");
			// No argument array is passed, which matches the zero-parameter signature. The
			// returned builder reference is wrapped as the IBuilder interface, and its local
			// reference passes to that wrapper.
			return Java.Lang.Object.GetObject<global::Square.LeakCanary.ExcludedRefs.IBuilder> (JNIEnv.CallStaticObjectMethod  (class_ref, id_createAndroidDefaults), JniHandleOwnership.TransferLocalRef);
		}

		static IntPtr id_createAppDefaults;
		[Register ("createAppDefaults", "()Lcom/squareup/leakcanary/ExcludedRefs$Builder;", "")]
		public static global::Square.LeakCanary.ExcludedRefs.IBuilder CreateAppDefaults ()
		{
			// This id is resolved separately from createAndroidDefaults even though the descriptor
			// is identical, because a JNI method id belongs to one named method.
			if (id_createAppDefaults == IntPtr.Zero)
				id_createAppDefaults = JNIEnv.GetStaticMethodID (class_ref, "createAppDefaults", "()Lcom/squareup/leakcanary/ExcludedRefs$Builder;");
			// Each call invokes the Java method again, so the caller gets whatever builder the
			// Java side returns this time. Only the method id is kept between calls.
			return Java.Lang.Object.GetObject<global::Square.LeakCanary.ExcludedRefs.IBuilder> (JNIEnv.CallStaticObjectMethod  (class_ref, id_createAppDefaults), JniHandleOwnership.TransferLocalRef);
		}

		static IntPtr id_createBuilder_Ljava_util_EnumSet_;
		[Register ("createBuilder", "(Ljava/util/EnumSet;)Lcom/squareup/leakcanary/ExcludedRefs$Builder;", "")]
		public static unsafe global::Square.LeakCanary.ExcludedRefs.IBuilder CreateBuilder (global::Java.Util.EnumSet p0)
		{
			// The parameter part "(Ljava/util/EnumSet;)" must match the Java signature exactly. A
			// caller's EnumSet of constants from this enum is what the method is declared to
			// accept.
			if (id_createBuilder_Ljava_util_EnumSet_ == IntPtr.Zero)
				id_createBuilder_Ljava_util_EnumSet_ = JNIEnv.GetStaticMethodID (class_ref, "createBuilder", "(Ljava/util/EnumSet;)Lcom/squareup/leakcanary/ExcludedRefs$Builder;");
			// One JValue slot on the stack holds the single argument. The stackalloc is why the
			// method is marked unsafe, and the buffer only has to outlive the call made two lines
			// below.
			JValue* __args = stackalloc JValue [1];
			// JValue carries the EnumSet's Java handle as is. The caller's EnumSet is neither
			// copied nor released by this method.
			__args [0] = new JValue (p0);
			// The argument buffer is passed with the method id. The resulting builder's local
			// reference goes to the IBuilder wrapper, as in the two factory methods above.
			return Java.Lang.Object.GetObject<global::Square.LeakCanary.ExcludedRefs.IBuilder> (JNIEnv.CallStaticObjectMethod  (class_ref, id_createBuilder_Ljava_util_EnumSet_, __args), JniHandleOwnership.TransferLocalRef);
		}

		static IntPtr id_valueOf_Ljava_lang_String_;
		[Register ("valueOf", "(Ljava/lang/String;)Lcom/squareup/leakcanary/AndroidExcludedRefs;", "")]
		public static unsafe global::Square.LeakCanary.AndroidExcludedRefs ValueOf (string p0)
		{
			if (id_valueOf_Ljava_lang_String_ == IntPtr.Zero)
				id_valueOf_Ljava_lang_String_ = JNIEnv.GetStaticMethodID (class_ref, "valueOf", "(Ljava/lang/String;)Lcom/squareup/leakcanary/AndroidExcludedRefs;");
			// Converts the managed name into a new Java string local reference. This method owns
			// that reference and must free it.
			IntPtr native_p0 = JNIEnv.NewString (p0);
			// The try/finally frees the string even when the Java valueOf throws, which it does
			// when no constant has that exact, case-sensitive name.
			try {
				JValue* __args = stackalloc JValue [1];
				__args [0] = new JValue (native_p0);
				// For example, ValueOf("LAYOUT_TRANSITION") yields the same Java constant that the
				// LayoutTransition property reads, while ValueOf("LayoutTransition") matches no
				// constant and throws from the Java side.
				return Java.Lang.Object.GetObject<global::Square.LeakCanary.AndroidExcludedRefs> (JNIEnv.CallStaticObjectMethod  (class_ref, id_valueOf_Ljava_lang_String_, __args), JniHandleOwnership.TransferLocalRef);
			} finally {
				// The string is deleted only after the call, because the Java method reads it
				// during the call. Deleting it here keeps repeated lookups from accumulating local
				// references.
				JNIEnv.DeleteLocalRef (native_p0);
			}
		}

		static IntPtr id_values;
		[Register ("values", "()[Lcom/squareup/leakcanary/AndroidExcludedRefs;", "")]
		public static unsafe global::Square.LeakCanary.AndroidExcludedRefs[] Values ()
		{
			// Resolved once, like the other ids. The descriptor "()[L…;" says the Java method
			// returns an array of this enum type.
			if (id_values == IntPtr.Zero)
				id_values = JNIEnv.GetStaticMethodID (class_ref, "values", "()[Lcom/squareup/leakcanary/AndroidExcludedRefs;");
			// GetArray builds a managed AndroidExcludedRefs[] from the returned Java array, with
			// one wrapped element per Java constant in the Java enum's declaration order.
			// TransferLocalRef lets GetArray take over the array's local reference.
			return (global::Square.LeakCanary.AndroidExcludedRefs[]) JNIEnv.GetArray (JNIEnv.CallStaticObjectMethod  (class_ref, id_values), JniHandleOwnership.TransferLocalRef, typeof (global::Square.LeakCanary.AndroidExcludedRefs));
		}

	}
}
