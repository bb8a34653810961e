// Stand-in for the GameTimer library (not served here): a game clock stepped by MonoGame's GameTime, and
// a countdown timer that interpolates between two values while it runs.
using Microsoft.Xna.Framework;

namespace GameTimer
{
    public class GameClock
    {
        /// <summary>Seconds that passed in the last update.</summary>
        public float TimeDelta { get; private set; }

        public void Update(GameTime gameTime) => TimeDelta = (float)gameTime.ElapsedGameTime.TotalSeconds;
    }

    public class CountdownTimer
    {
        float length;

        public float RemainingTime { get; private set; }

        public bool HasTimeRemaining => RemainingTime > 0f;

        public void Start(float seconds)
        {
            length = seconds;
            RemainingTime = seconds;
        }

        public void Update(GameClock clock)
        {
            RemainingTime = MathHelper.Max(0f, RemainingTime - clock.TimeDelta);
        }

        /// <summary>The value between start (when the countdown starts) and end (when it runs out).</summary>
        public float LerpValues(float start, float end) =>
            length <= 0f ? end : MathHelper.Lerp(start, end, 1f - RemainingTime / length);
    }
}
