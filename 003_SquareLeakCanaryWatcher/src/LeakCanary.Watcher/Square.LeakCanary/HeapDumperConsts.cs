/*
 * Keeps HeapDumper's NONE and RETRY_LATER reachable under an obsolete type name, adding nothing of
 * its own.
 */
using System;
using Android.Runtime;

namespace Square.LeakCanary {
	// Metadata.xml XPath class reference: path="/api/package[@name='com.squareup.leakcanary']/class[@name='HeapDumper']"
	[global::Android.Runtime.Register ("com/squareup/leakcanary/HeapDumper", DoNotGenerateAcw=true)]
	[Obsolete ("Use the 'HeapDumper' type. This type will be removed in a future release.")]
	public abstract class HeapDumperConsts : HeapDumper {
		/// <summary>
		/// The private constructor means the type is never instantiated.
		/// </summary>
		private HeapDumperConsts () {}
	}
}
