// Stand-in for Android's main looper: the stand-in device's UI thread, one thread with a work queue and a
// SynchronizationContext, so that activity callbacks, clicks and async continuations all run on it. A game loop on the
// device's game thread runs as the main thread's work too (see GameThread).
using System;
using System.Collections.Concurrent;
using System.Runtime.ExceptionServices;
using System.Threading;

namespace Android.StandIn
{
    internal static class Looper
    {
        static readonly BlockingCollection<Action> queue = new BlockingCollection<Action>();
        static readonly SynchronizationContext context = new MainContext();
        static readonly Thread thread = Start();
        static int pending, asyncOperations;
        static long lastWork = Environment.TickCount64;
        /// <summary>Held by whichever thread does the main thread's work: the main thread, or a game loop between its frames.</summary>
        internal static readonly object Gate = new object();
        internal static SynchronizationContext Context => context;
        internal static int Pending => pending;

        static Thread Start()
        {
            var main = new Thread(Loop) { IsBackground = true, Name = "main" };
            main.Start();
            return main;
        }

        /// <summary>
        /// Unlike Android, where only the looper's own thread is main, a game thread that holds
        /// Gate between frames counts as main here too.
        /// </summary>
        internal static bool IsMain => Thread.CurrentThread == thread || Monitor.IsEntered(Gate);

        internal static void Post(Action action)
        {
            Interlocked.Increment(ref pending);
            lastWork = Environment.TickCount64;
            queue.Add(action);
        }

        /// <summary>Runs the action at once when on the main thread, else posts it there.</summary>
        internal static void Invoke(Action action)
        {
            if (IsMain)
                action();
            else
                Post(action);
        }

        static void Loop()
        {
            SynchronizationContext.SetSynchronizationContext(context);
            foreach (var action in queue.GetConsumingEnumerable())
            {
                lock (Gate)
                {
                    try
                    {
                        action();
                    }
                    catch (Exception e)
                    {
                        Device.Crashed(e);
                    }
                    finally
                    {
                        lastWork = Environment.TickCount64;
                        Interlocked.Decrement(ref pending);
                    }
                }
            }
        }

        /// <summary>Runs the action on the main thread and waits for it; its exception comes back to the caller.</summary>
        internal static void Run(Action action)
        {
            if (IsMain)
            {
                action();
                return;
            }
            ExceptionDispatchInfo error = null;
            using (var done = new ManualResetEventSlim())
            {
                Post(() =>
                {
                    try { action(); }
                    catch (Exception e) { error = ExceptionDispatchInfo.Capture(e); }
                    finally { done.Set(); }
                });
                done.Wait();
            }
            error?.Throw();
        }

        /// <summary>Waits, ten seconds at most, until idle: nothing queued, no async void handler of the main thread still
        /// running, and nothing posted for a tenth of a second (work awaited on the thread pool posts its continuation back here).</summary>
        internal static void WaitIdle()
        {
            if (IsMain)
                throw new InvalidOperationException("The main thread cannot wait for itself.");
            var deadline = Environment.TickCount64 + 10000;
            while (Environment.TickCount64 < deadline && (pending != 0 || asyncOperations != 0 || Environment.TickCount64 - lastWork < 100))
                Thread.Sleep(5);
        }

        sealed class MainContext : SynchronizationContext
        {
            public override void Post(SendOrPostCallback d, object state) => Looper.Post(() => d(state));
            public override void Send(SendOrPostCallback d, object state) => Run(() => d(state));
            public override void OperationStarted() => Interlocked.Increment(ref asyncOperations);
            public override void OperationCompleted()
            {
                lastWork = Environment.TickCount64;
                Interlocked.Decrement(ref asyncOperations);
            }
            public override SynchronizationContext CreateCopy() => this;
        }
    }
}
