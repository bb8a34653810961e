// Stand-in for the TouchScreenBuddy library (not served here): turns the first finger on MonoGame's touch
// panel, or the left mouse button on the desktop (DesktopGL feeds no touches), into click, double click,
// drag, drop and hold events, and the touch panel's pinch gestures (on the desktop, the mouse wheel) into
// pinch events, in game coordinates.
using System;
using System.Collections.Generic;
using InputHelper;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Input.Touch;
using ResolutionBuddy;

namespace TouchScreenBuddy
{
    public interface ITouchManager
    {
        GestureType SupportedGestures { get; set; }
        // flicks are not among the gestures this app turns on
        float FlickMinLength { get; set; }
    }

    public class TouchManager : ITouchManager
    {
        const float TapJitter = 35f;
        const float HoldJitter = 20f;
        const float HoldSeconds = 1f;
        const float DoubleTapSeconds = 0.3f;

        GestureType supportedGestures;
        float now;
        bool down, dragging, held;
        Vector2 pressed, last, holdAnchor;
        float pressTime, stillTime;
        float lastTapTime = float.MinValue;
        Vector2 lastTap;
        int? wheel;
        bool wheelPinch;

        public TouchManager() => SupportedGestures = GestureType.Tap | GestureType.DoubleTap | GestureType.Hold | GestureType.Pinch | GestureType.PinchComplete;

        /// <summary>The gestures reported besides drags and drops, which always are.</summary>
        public GestureType SupportedGestures
        {
            get => supportedGestures;
            set
            {
                supportedGestures = value;
                TouchPanel.EnabledGestures = value & (GestureType.Pinch | GestureType.PinchComplete);
            }
        }

        public float FlickMinLength { get; set; }

        /// <summary>The events of the last update, in the order they came.</summary>
        public List<EventArgs> Gestures { get; } = new List<EventArgs>();

        static Vector2 ToGame(Vector2 screen) => Resolution.ScreenToGameCoord(screen);

        bool Supports(GestureType gesture) => (supportedGestures & gesture) != 0;

        public void Update(GameTime gameTime)
        {
            Gestures.Clear();
            var elapsed = (float)gameTime.ElapsedGameTime.TotalSeconds;
            now += elapsed;
            var pointer = Pointer();
            if (pointer != null && !down)
            {
                down = true;
                dragging = held = false;
                pressed = last = holdAnchor = pointer.Value;
                pressTime = now;
                stillTime = 0f;
            }
            else if (pointer != null)
            {
                Move(pointer.Value, elapsed);
            }
            else if (down)
            {
                Release();
            }

            while (TouchPanel.IsGestureAvailable)
            {
                var gesture = TouchPanel.ReadGesture();
                if (gesture.GestureType == GestureType.Pinch)
                {
                    var before = Vector2.Distance(ToGame(gesture.Position - gesture.Delta), ToGame(gesture.Position2 - gesture.Delta2));
                    Gestures.Add(new PinchEventArgs(Vector2.Distance(ToGame(gesture.Position), ToGame(gesture.Position2)) - before, false));
                }
                else if (gesture.GestureType == GestureType.PinchComplete)
                {
                    Gestures.Add(new PinchEventArgs(0f, true));
                }
            }

            // the desktop has no second finger: a notch of the wheel spreads the fingers by 10
            var scroll = Mouse.GetState().ScrollWheelValue;
            var notches = (scroll - (wheel ?? scroll)) / 120f;
            wheel = scroll;
            if ((notches != 0 || wheelPinch) && Supports(GestureType.Pinch))
            {
                Gestures.Add(new PinchEventArgs(notches * 10f, notches == 0));
                wheelPinch = notches != 0;
            }
        }

        /// <summary>The first finger on the touch panel, else the mouse while its left button is down.</summary>
        static Vector2? Pointer()
        {
            foreach (var touch in TouchPanel.GetState())
            {
                if (touch.State == TouchLocationState.Pressed || touch.State == TouchLocationState.Moved)
                {
                    return touch.Position;
                }
            }
            var mouse = Mouse.GetState();
            return mouse.LeftButton == ButtonState.Pressed ? mouse.Position.ToVector2() : null;
        }

        void Move(Vector2 position, float elapsed)
        {
            dragging |= Vector2.Distance(position, pressed) > TapJitter;
            if (dragging && position != last)
            {
                Gestures.Add(new DragEventArgs(ToGame(pressed), ToGame(position), ToGame(position) - ToGame(last)));
                last = position;
            }

            if (Vector2.Distance(position, holdAnchor) > HoldJitter)
            {
                holdAnchor = position;
                stillTime = 0f;
                held = false;
            }
            else if (!held && (stillTime += elapsed) >= HoldSeconds)
            {
                held = true;
                if (Supports(GestureType.Hold))
                {
                    Gestures.Add(new HoldEventArgs(ToGame(position)));
                }
            }
        }

        void Release()
        {
            down = false;
            if (dragging)
            {
                Gestures.Add(new DropEventArgs(ToGame(pressed), ToGame(last), MouseButton.LeftButton));
            }
            else if (now - pressTime < HoldSeconds)
            {
                var doubleTap = Supports(GestureType.DoubleTap) && now - lastTapTime < DoubleTapSeconds && Vector2.Distance(pressed, lastTap) < TapJitter;
                if (doubleTap || Supports(GestureType.Tap))
                {
                    Gestures.Add(new ClickEventArgs(ToGame(pressed), doubleTap));
                }
                lastTapTime = doubleTap ? float.MinValue : now;
                lastTap = pressed;
            }
        }
    }
}
