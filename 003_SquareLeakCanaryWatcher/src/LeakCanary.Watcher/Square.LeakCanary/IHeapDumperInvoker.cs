using Android.Runtime;

namespace Square.LeakCanary {
	[global::Android.Runtime.Register ("com/squareup/leakcanary/HeapDumper", "", "Square.LeakCanary.IHeapDumperInvoker")]
	public interface IHeapDumper : IJavaObject {

		[Register ("dumpHeap", "()Ljava/io/File;", "GetDumpHeapHandler:Square.LeakCanary.IHeapDumperInvoker, LeakCanary.Watcher")]
		Java.IO.File DumpHeap ();
	}
}
