/*
 * Declares the .NET side of a Java interface for a directory that holds heap dump files. It can
 * clear the directory, list its files through a filter, and create a new dump file. Each Register
 * attribute pairs a member with its JNI name, its signature and the invoker handler.
 */
using System;
using System.Collections.Generic;
using Android.Runtime;

namespace Square.LeakCanary {

	[global::Android.Runtime.Register ("com/meldevel/leakcanary/LeakDirectoryProvider", "", "Square.LeakCanary.ILeakDirectoryProviderInvoker")]
	public interface ILeakDirectoryProvider : IJavaObject, IDisposable {

		[global::Android.Runtime.Register ("clearLeakDirectory", "()V", "GetClearLeakDirectoryHandler:Square.LeakCanary.ILeakDirectoryProviderInvoker, LeakCanary")]
		void ClearLeakDirectory ();

		[global::Android.Runtime.Register ("listFiles", "(Ljava/io/FilenameFilter;)Ljava/util/List;", "GetListFiles_Ljava_io_FilenameFilter_Handler:Square.LeakCanary.ILeakDirectoryProviderInvoker, LeakCanary")]
		System.Collections.Generic.IList<Java.IO.File> ListFiles (Java.IO.IFilenameFilter p0);

		[global::Android.Runtime.Register ("newHeapDumpFile", "()Ljava/io/File;", "GetNewHeapDumpFileHandler:Square.LeakCanary.ILeakDirectoryProviderInvoker, LeakCanary")]
		Java.IO.File NewHeapDumpFile ();

	}
}
