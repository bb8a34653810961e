// Stand-in for the FlockBuddyWidgets library (not served here): a screen that steps its flocks every update
// and gives its subclasses a clock, a primitive for lines and the SpriteBatch.
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using FlockBuddy;
using GameTimer;
using MenuBuddy;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using PrimitiveBuddy;

namespace FlockBuddyWidgets
{
    public class DisplayScreen : Screen
    {
        protected readonly object _lock = new object();

        public DisplayScreen(List<FlockManager> flocks) => Flocks = flocks;

        public List<FlockManager> Flocks { get; }

        // debug drawing of the cells and boids, which this app turns off
        public bool DrawDebugCells { get; set; }
        public bool DrawDebugBoids { get; set; }

        protected GameClock Time { get; } = new GameClock();

        protected IPrimitive Primitive { get; private set; }

        public override async Task LoadContent()
        {
            await base.LoadContent();
            Primitive = new Primitive(ScreenManager.GraphicsDevice, ScreenManager.SpriteBatch);
        }

        public override void Update(GameTime gameTime, bool otherWindowHasFocus, bool covered)
        {
            base.Update(gameTime, otherWindowHasFocus, covered);
            Time.Update(gameTime);
            foreach (var flock in Flocks.ToList())
            {
                flock.Update(Time);
            }
        }

        public virtual void SpriteBatchBegin(Matrix matrix, BlendState blendState, SpriteSortMode sortMode = SpriteSortMode.Deferred)
        {
            ScreenManager.SpriteBatch.Begin(sortMode, blendState, transformMatrix: matrix);
        }
    }
}
