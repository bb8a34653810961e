// Stand-in for the InputHelper library (not served here): the gesture event arguments the screens are handed,
// in game (virtual resolution) coordinates, and the interfaces of screens that take holds and pinches.
using System;
using Microsoft.Xna.Framework;

namespace InputHelper
{
    public enum MouseButton
    {
        LeftButton,
    }

    public class ClickEventArgs : EventArgs
    {
        public ClickEventArgs(Vector2 position, bool doubleClick)
        {
            Position = position;
            DoubleClick = doubleClick;
        }

        public Vector2 Position { get; }
        public bool DoubleClick { get; }
    }

    public class DragEventArgs : EventArgs
    {
        public DragEventArgs(Vector2 start, Vector2 current, Vector2 delta)
        {
            Start = start;
            Current = current;
            Delta = delta;
        }

        /// <summary>Where the finger went down.</summary>
        public Vector2 Start { get; }
        public Vector2 Current { get; }
        /// <summary>How far the finger moved since the last drag event.</summary>
        public Vector2 Delta { get; }
    }

    public class DropEventArgs : EventArgs
    {
        public DropEventArgs(Vector2 start, Vector2 drop, MouseButton button) => Drop = drop;

        /// <summary>Where the finger left the screen.</summary>
        public Vector2 Drop { get; }
    }

    public class HoldEventArgs : EventArgs
    {
        public HoldEventArgs(Vector2 position) => Position = position;

        public Vector2 Position { get; }
    }

    public class PinchEventArgs : EventArgs
    {
        public PinchEventArgs(float delta, bool release)
        {
            Delta = delta;
            Release = release;
        }

        /// <summary>How much the distance between the two fingers grew since the last pinch event.</summary>
        public float Delta { get; }
        /// <summary>True when the fingers left the screen.</summary>
        public bool Release { get; }
    }

    public interface IHoldable
    {
        bool CheckHold(HoldEventArgs hold);
    }

    public interface IPinchable
    {
        bool CheckPinch(PinchEventArgs pinch);
    }
}
