using Android.Runtime;

namespace Square.LeakCanary {
	[global::Android.Runtime.Register ("com/squareup/leakcanary/WatchExecutor", "", "Square.LeakCanary.IWatchExecutorInvoker")]
	public interface IWatchExecutor : IJavaObject {
		[Register ("execute", "(Lcom/squareup/leakcanary/Retryable;)V", "GetExecute_Lcom_squareup_leakcanary_Retryable_Handler:Square.LeakCanary.IWatchExecutorInvoker, LeakCanary.Watcher")]
		void Execute (IRetryable p0);
	}
}
