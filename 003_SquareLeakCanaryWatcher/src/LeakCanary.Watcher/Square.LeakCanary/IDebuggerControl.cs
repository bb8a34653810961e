/*
 * Maps a Java interface into C#, binding IsDebuggerAttached to the JNI getter isDebuggerAttached,
 * whose signature ()Z returns a boolean.
 */
using Android.Runtime;

namespace Square.LeakCanary {
	[global::Android.Runtime.Register ("com/squareup/leakcanary/DebuggerControl", "", "Square.LeakCanary.IDebuggerControlInvoker")]
	public interface IDebuggerControl : IJavaObject {
		bool IsDebuggerAttached { [Register ("isDebuggerAttached", "()Z", "GetIsDebuggerAttachedHandler:Square.LeakCanary.IDebuggerControlInvoker, LeakCanary.Watcher")] get; }
	}
}
