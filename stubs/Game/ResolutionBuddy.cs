// Stand-in for the ResolutionBuddy library (not served here): the game draws in a virtual resolution that is
// scaled to the screen (the device's back buffer, or the screen resolution the game asked for).
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace ResolutionBuddy
{
    public static class Resolution
    {
        static GraphicsDeviceManager graphics;
        static Point virtualResolution = new Point(1280, 720);
        static Point screenResolution = new Point(1280, 720);
        static bool letterbox;
        static bool useDeviceResolution;

        public static void Init(GraphicsDeviceManager graphicsManager, Point virtualRes, Point screenRes, bool fullscreen,
            bool letterboxed, bool useDevice)
        {
            graphics = graphicsManager;
            virtualResolution = virtualRes;
            screenResolution = screenRes;
            letterbox = letterboxed;
            useDeviceResolution = useDevice;
            if (useDevice)
            {
                // the device's screen: here the display the game window is on
                var display = GraphicsAdapter.DefaultAdapter.CurrentDisplayMode;
                screenResolution = new Point(display.Width, display.Height);
            }
            graphics.PreferredBackBufferWidth = screenResolution.X;
            graphics.PreferredBackBufferHeight = screenResolution.Y;
            graphics.IsFullScreen = fullscreen;
            graphics.ApplyChanges();
        }

        static Point ScreenSize
        {
            get
            {
                var parameters = graphics?.GraphicsDevice?.PresentationParameters;
                return useDeviceResolution && parameters != null
                    ? new Point(parameters.BackBufferWidth, parameters.BackBufferHeight)
                    : screenResolution;
            }
        }

        /// <summary>The part of the virtual screen that stays clear of the edges (10% margin on each side).</summary>
        public static Rectangle TitleSafeArea => new Rectangle(virtualResolution.X / 10, virtualResolution.Y / 10,
            virtualResolution.X * 8 / 10, virtualResolution.Y * 8 / 10);

        /// <summary>Virtual to screen coordinates: stretched to fill, or scaled evenly and centred when letterboxed.</summary>
        public static Matrix TransformationMatrix()
        {
            var screen = ScreenSize;
            var scaleX = (float)screen.X / virtualResolution.X;
            var scaleY = (float)screen.Y / virtualResolution.Y;
            if (!letterbox)
            {
                return Matrix.CreateScale(scaleX, scaleY, 1f);
            }

            var scale = MathHelper.Min(scaleX, scaleY);
            return Matrix.CreateScale(scale, scale, 1f) * Matrix.CreateTranslation(
                (screen.X - virtualResolution.X * scale) / 2f, (screen.Y - virtualResolution.Y * scale) / 2f, 0f);
        }

        public static Vector2 ScreenToGameCoord(Vector2 screenCoord) =>
            Vector2.Transform(screenCoord, Matrix.Invert(TransformationMatrix()));
    }
}
