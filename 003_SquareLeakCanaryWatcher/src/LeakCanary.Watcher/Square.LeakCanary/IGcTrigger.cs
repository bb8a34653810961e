/*
 * Binds a Java interface into C#, mapping RunGc to the JNI method runGc, which takes no arguments
 * and returns nothing.
 */
using Android.Runtime;

namespace Square.LeakCanary {
	[global::Android.Runtime.Register ("com/squareup/leakcanary/GcTrigger", "", "Square.LeakCanary.IGcTriggerInvoker")]
	public interface IGcTrigger : IJavaObject {
		[Register ("runGc", "()V", "GetRunGcHandler:Square.LeakCanary.IGcTriggerInvoker, LeakCanary.Watcher")]
		void RunGc ();
	}
}
