/*
 * Registers a lookup for one Java package so the runtime can find the managed type that wraps a
 * given Java class name.
 */
using System;
using Android.Runtime;

namespace Java.Interop {
	internal class __TypeRegistrations {

		public static void RegisterPackages ()
		{
			TypeManager.RegisterPackages (
				new[]{ "com/squareup/leakcanary" },
				new System.Converter<string, Type>[] {
					new System.Converter<string, Type> (lookup_com_squareup_leakcanary_package),
				});
		}

		static string[] package_com_squareup_leakcanary_mappings;

		/// <summary>
		/// The table is built on first use and then kept for later calls.
		/// </summary>
		static Type lookup_com_squareup_leakcanary_package (string klass)
		{
			if (package_com_squareup_leakcanary_mappings == null) {
				// Each entry pairs a Java class name with a managed type name; a '$' marks a Java
				// inner class.
				package_com_squareup_leakcanary_mappings = new string[] {
					"com/squareup/leakcanary/ExcludedRefs:Square.LeakCanary.ExcludedRefs",
					"com/squareup/leakcanary/ExcludedRefs$BuilderWithParams:Square.LeakCanary.ExcludedRefs/BuilderWithParams",
					"com/squareup/leakcanary/ExcludedRefs$ParamsBuilder:Square.LeakCanary.ExcludedRefs/ParamsBuilder",
					"com/squareup/leakcanary/Exclusion:Square.LeakCanary.Exclusion",
					"com/squareup/leakcanary/HeapDump:Square.LeakCanary.HeapDump",
					"com/squareup/leakcanary/RefWatcher:Square.LeakCanary.RefWatcher",
					"com/squareup/leakcanary/RefWatcherBuilder:Square.LeakCanary.RefWatcherBuilder",
					"com/squareup/leakcanary/Retryable$Result:Square.LeakCanary.RetryableResult",
				};
			}
			return Lookup (package_com_squareup_leakcanary_mappings, klass);
		}

		static Type Lookup (string[] mappings, string javaType)
		{
			string t = TypeManager.LookupTypeMapping (mappings, javaType);
			// With no matching entry the lookup returns null rather than throwing; Type.GetType
			// also returns null for a name it cannot resolve.
			if (t == null) {
				return null;
			}
			return Type.GetType (t);
		}
	}
}
