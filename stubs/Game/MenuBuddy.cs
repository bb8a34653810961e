// Stand-in for the MenuBuddy library (not served here): a touch game that scales its virtual resolution to
// the screen and runs a stack of screens; the screen manager clears, updates and draws them and hands the
// touch manager's gestures to the top screen.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using InputHelper;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using ResolutionBuddy;
using TouchScreenBuddy;

namespace MenuBuddy
{
    public static class StyleSheet
    {
        public static string SmallFontResource { get; set; }
        public static string MediumFontResource { get; set; }
        public static string LargeFontResource { get; set; }
        // menu sounds: this app's board has no menus
        public static string HighlightedSoundResource { get; set; }
        public static string ClickedSoundResource { get; set; }
        public static string CancelButtonSoundResource { get; set; }
        public static Color ClearColor { get; set; } = Color.Black;
    }

    public interface IScreen
    {
        ScreenManager ScreenManager { get; set; }
        Task LoadContent();
        void UnloadContent();
        void Update(GameTime gameTime, bool otherWindowHasFocus, bool covered);
        void Draw(GameTime gameTime);
        bool CheckClick(ClickEventArgs click);
        bool CheckDrag(DragEventArgs drag);
        bool CheckDrop(DropEventArgs drop);
    }

    public class Screen : IScreen
    {
        public ScreenManager ScreenManager { get; set; }

        public ContentManager Content => ScreenManager.Game.Content;

        public virtual Task LoadContent() => Task.CompletedTask;

        public virtual void UnloadContent()
        {
        }

        public virtual void Update(GameTime gameTime, bool otherWindowHasFocus, bool covered)
        {
        }

        public virtual void Draw(GameTime gameTime)
        {
        }

        public virtual bool CheckClick(ClickEventArgs click) => false;

        public virtual bool CheckDrag(DragEventArgs drag) => false;

        public virtual bool CheckDrop(DropEventArgs drop) => false;
    }

    public class ScreenManager
    {
        readonly List<IScreen> screens = new List<IScreen>();
        readonly TouchManager touchManager;

        public ScreenManager(Game game, TouchManager touchManager)
        {
            Game = game;
            this.touchManager = touchManager;
            SpriteBatch = new SpriteBatch(game.GraphicsDevice);
        }

        public Game Game { get; }
        public GraphicsDevice GraphicsDevice => Game.GraphicsDevice;
        public SpriteBatch SpriteBatch { get; }
        public Color ClearColor { get; set; } = StyleSheet.ClearColor;

        /// <summary>Puts the screen on top and loads its content.</summary>
        public void AddScreen(IScreen screen)
        {
            screen.ScreenManager = this;
            lock (screens)
            {
                screens.Add(screen);
            }
            screen.LoadContent().GetAwaiter().GetResult();
        }

        public List<T> FindScreens<T>()
        {
            lock (screens)
            {
                return screens.OfType<T>().ToList();
            }
        }

        public void SpriteBatchEnd() => SpriteBatch.End();

        IScreen[] Screens()
        {
            lock (screens)
            {
                return screens.ToArray();
            }
        }

        public void Update(GameTime gameTime)
        {
            var current = Screens();
            touchManager.Update(gameTime);
            if (current.Length > 0)
            {
                touchManager.Gestures.ForEach(x => Route(current[^1], x));
            }
            for (var i = 0; i < current.Length; i++)
            {
                current[i].Update(gameTime, i < current.Length - 1, i < current.Length - 1);
            }
        }

        static void Route(IScreen top, EventArgs gesture)
        {
            switch (gesture)
            {
                case ClickEventArgs click:
                    top.CheckClick(click);
                    break;
                case DragEventArgs drag:
                    top.CheckDrag(drag);
                    break;
                case DropEventArgs drop:
                    top.CheckDrop(drop);
                    break;
                case HoldEventArgs hold when top is IHoldable holdable:
                    holdable.CheckHold(hold);
                    break;
                case PinchEventArgs pinch when top is IPinchable pinchable:
                    pinchable.CheckPinch(pinch);
                    break;
            }
        }

        public void Draw(GameTime gameTime)
        {
            GraphicsDevice.Clear(ClearColor);
            foreach (var screen in Screens())
            {
                screen.Draw(gameTime);
            }
        }

        public void UnloadContent()
        {
            foreach (var screen in Screens())
            {
                screen.UnloadContent();
            }
        }
    }

    /// <summary>A game for touch screens: its screens draw in VirtualResolution, scaled to ScreenResolution.</summary>
    public abstract class TouchGame : Game
    {
        protected TouchGame()
        {
            Graphics = new GraphicsDeviceManager(this);
            Content.RootDirectory = "Content";
            // what MonoGame's Game does on Android, which DesktopGL's does not
            AndroidGameActivity.Made(this);
        }

        public GraphicsDeviceManager Graphics { get; }
        public Point VirtualResolution { get; set; } = new Point(1280, 720);
        public Point ScreenResolution { get; set; } = new Point(1280, 720);
        public bool Fullscreen { get; set; }
        /// <summary>Scale to the back buffer the device really has, rather than to ScreenResolution.</summary>
        public bool UseDeviceResolution { get; set; }
        public bool Letterbox { get; set; }
        // the screens here load at once; there is no loading screen
        public bool LoadContentWithLoadingScreen { get; set; }
        public ScreenManager ScreenManager { get; private set; }

        public abstract IScreen[] GetMainMenuScreenStack();

        protected virtual void InitStyles()
        {
        }

        protected override void Initialize()
        {
            Resolution.Init(Graphics, VirtualResolution, ScreenResolution, Fullscreen, Letterbox, UseDeviceResolution);
            Services.AddService<ITouchManager>(new TouchManager());
            base.Initialize();
        }

        protected override void LoadContent()
        {
            base.LoadContent();
            InitStyles();
            ScreenManager = new ScreenManager(this, (TouchManager)Services.GetService<ITouchManager>());
            foreach (var screen in GetMainMenuScreenStack())
            {
                ScreenManager.AddScreen(screen);
            }
        }

        protected override void UnloadContent()
        {
            ScreenManager?.UnloadContent();
            base.UnloadContent();
        }

        protected override void Update(GameTime gameTime)
        {
            ScreenManager.Update(gameTime);
            base.Update(gameTime);
        }

        protected override void Draw(GameTime gameTime)
        {
            ScreenManager.Draw(gameTime);
            base.Draw(gameTime);
        }
    }
}
