// Not part of Android: the stand-in device's game thread. On Android a game's loop runs as UI-thread work; on the
// desktop MonoGame's Game.Run() holds its thread until the game ends. So the device runs the OnCreate of an
// ILoopActivity (MonoGame's AndroidGameActivity, whose OnCreate ends in Game.Run()) on one long-lived game thread as
// the main thread's work, goes on with the activity's lifecycle at the loop's first Frame(), and lets the main thread
// do its queued work at each Frame(): views, popups and alerts the game touches are touched by one thread at a time.
using System;
using System.Collections.Concurrent;
using System.Threading;
using Android.App;

namespace Android.StandIn
{
    /// <summary>An activity whose OnCreate runs a loop of its own that calls GameThread.Frame() once a frame.</summary>
    public interface ILoopActivity
    {
    }

    public static class GameThread
    {
        static readonly BlockingCollection<Action> work = new BlockingCollection<Action>();
        static Action starting;
        static long frames;

        static GameThread() => new Thread(() => { foreach (var action in work.GetConsumingEnumerable()) try { action(); } catch (Exception e) { Device.Crashed(e); } }) { IsBackground = true, Name = "game" }.Start();

        /// <summary>Frames the loops on the game thread have run.</summary>
        public static long Frames => Interlocked.Read(ref frames);

        /// <summary>Runs the action on the game thread after what is queued there (e.g. disposing a game that ended).</summary>
        public static void Post(Action action) => work.Add(action);

        /// <summary>Runs the activity's OnCreate on the game thread; started goes on with its start on the main thread
        /// once the loop runs (or OnCreate ended). The device is busy until then.</summary>
        internal static void Create(Activity activity, Action started)
        {
            Looper.Context.OperationStarted();
            Post(() =>
            {
                starting = started;
                lock (Looper.Gate)
                {
                    SynchronizationContext.SetSynchronizationContext(Looper.Context);
                    try
                    {
                        activity.Create();
                    }
                    catch (Exception e)
                    {
                        Device.Crashed(e);
                    }
                    finally
                    {
                        Started();
                        SynchronizationContext.SetSynchronizationContext(null);
                    }
                }
            });
        }

        static void Started()
        {
            var started = Interlocked.Exchange(ref starting, null);
            if (started != null)
            {
                Looper.Post(started);
                Looper.Context.OperationCompleted();
            }
        }

        /// <summary>Called by the loop once a frame, on the game thread: the main thread does its queued work now.</summary>
        public static void Frame()
        {
            if (!Monitor.IsEntered(Looper.Gate))
                return;
            Interlocked.Increment(ref frames);
            Started();
            Monitor.Exit(Looper.Gate);
            try
            {
                SpinWait.SpinUntil(() => Looper.Pending == 0, 100);
            }
            finally
            {
                Monitor.Enter(Looper.Gate);
            }
        }
    }
}
