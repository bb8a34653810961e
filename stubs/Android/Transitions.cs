// Stand-in for Android.Transitions (Mono.Android): the stand-in screen has no frames to animate, so a
// transition shows its end state at once (the views as the code leaves them) and tells its listeners it
// started and ended on the next turn of the main thread, as Android does after the animation.
using System.Collections.Generic;
using System.Linq;
using Android.StandIn;
using Android.Views;

namespace Android.Transitions
{
    public enum FadingMode
    {
        In = 1,
    }

    public class Transition : Java.Lang.Object
    {
        readonly List<ITransitionListener> listeners = new List<ITransitionListener>();

        public Transition SetDuration(long duration) => this;

        public Transition AddTarget(int targetId) => this;

        public Transition AddListener(ITransitionListener listener)
        {
            listeners.Add(listener);
            return this;
        }

        /// <summary>The listeners of this transition and of those it holds, as they are when it begins.</summary>
        internal virtual IEnumerable<(Transition, ITransitionListener)> Listeners() => listeners.Select(l => (this, l)).ToList();

        public interface ITransitionListener
        {
            void OnTransitionCancel(Transition transition);
            void OnTransitionEnd(Transition transition);
            void OnTransitionPause(Transition transition);
            void OnTransitionResume(Transition transition);
            void OnTransitionStart(Transition transition);
        }
    }

    public class Slide : Transition
    {
        public Slide(GravityFlags slideEdge)
        {
        }
    }

    public class Fade : Transition
    {
        public Fade(FadingMode fadingMode)
        {
        }
    }

    public class TransitionSet : Transition
    {
        readonly List<Transition> transitions = new List<Transition>();

        public TransitionSet AddTransition(Transition transition)
        {
            transitions.Add(transition);
            return this;
        }

        internal override IEnumerable<(Transition, ITransitionListener)> Listeners() =>
            transitions.SelectMany(t => t.Listeners()).Concat(base.Listeners()).ToList();
    }

    public static class TransitionManager
    {
        public static void BeginDelayedTransition(ViewGroup sceneRoot, Transition transition)
        {
            var listeners = transition.Listeners();
            Looper.Post(() =>
            {
                foreach (var (t, listener) in listeners)
                    listener.OnTransitionStart(t);
                foreach (var (t, listener) in listeners)
                    listener.OnTransitionEnd(t);
            });
        }
    }
}
