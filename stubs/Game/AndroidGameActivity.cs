// Stand-in for MonoGame's AndroidGameActivity (MonoGame.Framework.Android): the activity a game runs in. As MonoGame
// does on Android, a game made in it gets the view to add to the activity's layout as its View service; here the game
// draws in its DesktopGL window, and the device runs the activity's OnCreate, which ends in Game.Run(), on its game
// thread (Android.StandIn.GameThread). The game ends with the activity.
using System;
using System.Collections.Generic;
using Android.App;
using Android.OS;
using Android.StandIn;
using Android.Views;

namespace Microsoft.Xna.Framework
{
    public class AndroidGameActivity : Activity, ILoopActivity
    {
        [ThreadStatic]
        static AndroidGameActivity creating;
        static readonly List<Game> games = new List<Game>();
        Game game;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            creating = this;
        }

        /// <summary>A game is made: in the activity being created on this thread, it gets its view and its frames let the
        /// device's main thread work.</summary>
        internal static void Made(Game game)
        {
            // every game stays referenced: disposed or finalized, a game quits SDL, after which DesktopGL runs no other
            // game in the process
            lock (games)
            {
                games.Add(game);
            }
            var activity = creating;
            creating = null;
            if (activity == null)
            {
                return;
            }
            activity.game = game;
            game.Services.AddService(typeof(View), new MonoGameAndroidGameView(activity, game));
            game.Components.Add(new Frames(game));
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            if (game != null)
            {
                game.Exit();
                // once its loop ended, its graphics and window go
                GameThread.Post(() =>
                {
                    (game.Services.GetService(typeof(IGraphicsDeviceManager)) as IDisposable)?.Dispose();
                    (game.Window as IDisposable)?.Dispose();
                });
            }
        }

        sealed class Frames : GameComponent
        {
            public Frames(Game game) : base(game)
            {
            }

            public override void Update(GameTime gameTime) => GameThread.Frame();
        }
    }

    /// <summary>The game's view in the activity's layout; the game itself draws in its window.</summary>
    public class MonoGameAndroidGameView : View
    {
        /// <summary>
        /// This view only holds its game and draws nothing, unlike MonoGame's, where the game
        /// renders into the view's own surface.
        /// </summary>
        public MonoGameAndroidGameView(Android.Content.Context context, Game game) : base(context) => Game = game;

        public Game Game { get; }
    }
}
