/*
 * Checks that the LeakCanary binding types work on the JNI runtime the tests run on. Bound
 * properties read back what was set, and peers of the right managed type are made for Java class
 * names. Install fails with a Throwable because the Java library is not present.
 */
using System.Linq;
using Android.Runtime;
using Square.LeakCanary;
using Xunit;

namespace ScatterNote.Tests
{
    /// <summary>J26: the LeakCanary bindings on the stand-in JNI runtime.</summary>
    public class LeakCanaryTests
    {
        /// <summary>
        /// AllocObject creates the Java instance without running a constructor, and
        /// TransferLocalRef hands its local reference over to the managed peer that GetObject
        /// returns.
        /// </summary>
        static T Alloc<T>(string javaClass) where T : class, IJavaObject =>
            Java.Lang.Object.GetObject<T>(JNIEnv.AllocObject(javaClass), JniHandleOwnership.TransferLocalRef);

        [Fact]
        public void BoundFieldsRoundTripPeersComeFromTheRegistrationsAndTheJavaLibraryIsAbsent()
        {
            var trace = Alloc<LeakTrace>("com/squareup/leakcanary/LeakTrace");
            trace.Elements = new[] { "NotebookActivity", "NotebookGame" };
            var result = Alloc<AnalysisResult>("com/squareup/leakcanary/AnalysisResult");
            result.LeakFound = true;
            result.ClassName = "ScatterNote.Droid.NotebookActivity";
            result.RetainedHeapSize = 4096;
            result.LeakTrace = trace;

            Assert.True(result.LeakFound);
            // ExcludedLeak was never set, so it reads back as false on a freshly allocated object.
            Assert.False(result.ExcludedLeak);
            Assert.Equal("ScatterNote.Droid.NotebookActivity", result.ClassName);
            Assert.Equal(4096, result.RetainedHeapSize);
            Assert.Same(trace, result.LeakTrace);
            Assert.Equal(new object[] { "NotebookActivity", "NotebookGame" }, result.LeakTrace.Elements.Cast<object>());

            // The requested type is an interface or base class, yet the peer created is the
            // concrete bound class registered for that Java class name.
            Assert.IsType<ExcludedRefs.BuilderWithParams>(Alloc<ExcludedRefs.IBuilder>("com/squareup/leakcanary/ExcludedRefs$BuilderWithParams"));
            Assert.IsType<AndroidRefWatcherBuilder>(Alloc<RefWatcherBuilder>("com/meldevel/leakcanary/AndroidRefWatcherBuilder"));

            var absent = Assert.Throws<Java.Lang.Throwable>(() => LeakCanaryXamarin.Install(null));
            Assert.Contains("com/meldevel/leakcanary/LeakCanary.install", absent.Message);
            Assert.Contains("LeakCanary library, which is absent", absent.Message);
        }
    }
}
