// Stand-in for the CameraBuddy library (not served here): a 2D camera that fits the points it is given each
// frame into the title safe area (scale within its auto limits), or keeps a manual centre and scale, moving
// toward its target at its pan and scale speeds.
using System.Collections.Generic;
using GameTimer;
using Microsoft.Xna.Framework;
using ResolutionBuddy;

namespace CameraBuddy
{
    public class Camera
    {
        readonly List<Vector2> points = new List<Vector2>();
        Vector2 autoCenter;
        float autoScale = 1f;
        Vector2 manualOffset;
        float manualScale = 1f;

        public float MinAutoScale { get; set; } = 0.5f;
        public float MaxAutoScale { get; set; } = 2f;
        public float MinManualScale { get; set; } = 0.5f;
        public float MaxManualScale { get; set; } = 2f;
        public float ScaleSpeed { get; set; } = 1f;
        public float PanSpeed { get; set; } = 1f;
        // there is no world boundary to keep the camera in: the board is open
        public bool IgnoreWorldBoundary { get; set; }

        /// <summary>The world point in the middle of the view.</summary>
        public Vector2 Center { get; private set; }
        public float Scale { get; private set; } = 1f;
        /// <summary>World to virtual screen coordinates, as of the last BeginScene.</summary>
        public Matrix TranslationMatrix { get; private set; } = Matrix.Identity;

        public bool UseManualOffset { get; set; }
        public bool UseManualScale { get; set; }

        /// <summary>The world point to centre on instead of the fitted one (the current centre until set); setting
        /// it turns it on.</summary>
        public Vector2 ManualOffset
        {
            get => UseManualOffset ? manualOffset : Center;
            set
            {
                manualOffset = value;
                UseManualOffset = true;
            }
        }

        /// <summary>The scale to use instead of the fitted one (the current scale until set); setting it turns it on.</summary>
        public float ManualScale
        {
            get => UseManualScale ? manualScale : Scale;
            set
            {
                manualScale = MathHelper.Clamp(value, MinManualScale, MaxManualScale);
                UseManualScale = true;
            }
        }

        public void AddPoint(Vector2 point)
        {
            lock (points)
            {
                points.Add(point);
            }
        }

        /// <summary>Fits the points added since the last update and moves toward the target.</summary>
        public void Update(GameClock clock)
        {
            FitPoints(true);
            Center = Vector2.Lerp(Center, TargetCenter, MathHelper.Min(1f, PanSpeed * clock.TimeDelta));
            Scale = MathHelper.Lerp(Scale, TargetScale, MathHelper.Min(1f, ScaleSpeed * clock.TimeDelta));
        }

        /// <summary>Jumps straight to the target for the points added so far.</summary>
        public void ForceToScreen()
        {
            FitPoints(false);
            Center = TargetCenter;
            Scale = TargetScale;
        }

        public void BeginScene(bool forceToScreen)
        {
            if (forceToScreen)
            {
                ForceToScreen();
            }
            var view = Resolution.TitleSafeArea.Center.ToVector2();
            TranslationMatrix = Matrix.CreateTranslation(-Center.X, -Center.Y, 0f) * Matrix.CreateScale(Scale, Scale, 1f) *
                Matrix.CreateTranslation(view.X, view.Y, 0f);
        }

        Vector2 TargetCenter => UseManualOffset ? manualOffset : autoCenter;

        float TargetScale => UseManualScale ? manualScale : autoScale;

        void FitPoints(bool clear)
        {
            lock (points)
            {
                if (points.Count == 0)
                {
                    return;
                }
                Vector2 min = points[0], max = points[0];
                foreach (var point in points)
                {
                    min = Vector2.Min(min, point);
                    max = Vector2.Max(max, point);
                }
                if (clear)
                {
                    points.Clear();
                }

                var size = Vector2.Max(max - min, Vector2.One);
                var view = Resolution.TitleSafeArea;
                autoCenter = (min + max) / 2f;
                autoScale = MathHelper.Clamp(MathHelper.Min(view.Width / size.X, view.Height / size.Y), MinAutoScale, MaxAutoScale);
            }
        }
    }
}
