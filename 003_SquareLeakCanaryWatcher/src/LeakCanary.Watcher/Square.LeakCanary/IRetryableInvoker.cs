using Android.Runtime;

namespace Square.LeakCanary {
	[global::Android.Runtime.Register ("com/squareup/leakcanary/Retryable", "", "Square.LeakCanary.IRetryableInvoker")]
	public interface IRetryable : IJavaObject {

		[Register ("run", "()Lcom/squareup/leakcanary/Retryable$Result;", "GetRunHandler:Square.LeakCanary.IRetryableInvoker, LeakCanary.Watcher")]
		RetryableResult Run ();
	}
}
