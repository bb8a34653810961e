/*
 * Tells the Java interop type manager how to turn Java class names from one package into .NET
 * types. RegisterPackages hooks a lookup to that package prefix. The lookup builds a fixed name
 * table on first use and resolves each class name through that table.
 */
using System;
using Android.Runtime;

namespace Java.Interop {

	internal class __TypeRegistrations {

		static string[] package_com_meldevel_leakcanary_mappings;
		public static void RegisterPackages ()
		{
			// Array positions pair the package prefix with its converter.
			TypeManager.RegisterPackages (
					new string[]{"com/meldevel/leakcanary"},
					new Converter<string, Type>[]{
						lookup_com_meldevel_leakcanary_package
					});
		}

		static Type Lookup (string[] mappings, string javaType)
		{
			// No match yields null; otherwise the matched .NET type name is loaded with
			// Type.GetType.
			var p = TypeManager.LookupTypeMapping (mappings, javaType);
			if (p == null)
				return null;
			return Type.GetType (p);
		}
		static Type lookup_com_meldevel_leakcanary_package (string klass)
		{
			// Each entry has the form Java name, colon, .NET name; for example, the LeakCanary
			// class maps to LeakCanaryXamarin.
			if (package_com_meldevel_leakcanary_mappings == null)
				package_com_meldevel_leakcanary_mappings = new string[]{
					"com/meldevel/leakcanary/AbstractAnalysisResultService:Square.LeakCanary.AbstractAnalysisResultService",
					"com/meldevel/leakcanary/ActivityRefWatcher:Square.LeakCanary.ActivityRefWatcher",
					"com/meldevel/leakcanary/AndroidDebuggerControl:Square.LeakCanary.AndroidDebuggerControl",
					"com/meldevel/leakcanary/AndroidExcludedRefs:Square.LeakCanary.AndroidExcludedRefs",
					"com/meldevel/leakcanary/AndroidHeapDumper:Square.LeakCanary.AndroidHeapDumper",
					"com/meldevel/leakcanary/AndroidRefWatcherBuilder:Square.LeakCanary.AndroidRefWatcherBuilder",
					"com/meldevel/leakcanary/AndroidWatchExecutor:Square.LeakCanary.AndroidWatchExecutor",
					"com/meldevel/leakcanary/CanaryLog:Square.LeakCanary.CanaryLog",
					"com/meldevel/leakcanary/CanaryLog$DefaultLogger:Square.LeakCanary.CanaryLog/DefaultLogger",
					"com/meldevel/leakcanary/DefaultLeakDirectoryProvider:Square.LeakCanary.DefaultLeakDirectoryProvider",
					"com/meldevel/leakcanary/DisplayLeakService:Square.LeakCanary.DisplayLeakService",
					"com/meldevel/leakcanary/LeakCanary:Square.LeakCanary.LeakCanaryXamarin",
					"com/meldevel/leakcanary/ServiceHeapDumpListener:Square.LeakCanary.ServiceHeapDumpListener",
				};
			return Lookup (package_com_meldevel_leakcanary_mappings, klass);
		}
	}
}
