/*
 * Obsolete alias of WatchExecutor that inherits its NONE member and declares no members of its
 * own.
 */
using System;
using Android.Runtime;

namespace Square.LeakCanary {
	// Metadata.xml XPath class reference: path="/api/package[@name='com.squareup.leakcanary']/class[@name='WatchExecutor']"
	[global::Android.Runtime.Register ("com/squareup/leakcanary/WatchExecutor", DoNotGenerateAcw=true)]
	[Obsolete ("Use the 'WatchExecutor' type. This type will be removed in a future release.")]
	public abstract class WatchExecutorConsts : WatchExecutor {
		/// <summary>
		/// The private constructor leaves the type uninstantiable, so it serves only for its
		/// inherited statics.
		/// </summary>
		private WatchExecutorConsts () {}
	}
}
