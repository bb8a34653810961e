/*
 * Hosts the notebook board as a touch game with a portrait-only window, a 1080x1920 virtual
 * resolution, one Roboto font for all sizes and no UI sounds. It limits the touch manager to the
 * gestures the board uses. It opens a single BoardView built from the current view model and this
 * game's flock list. Later view-model changes are pushed to every open BoardView, and
 * note-location saves are forwarded to the first BoardView found.
 */
using FlockBuddy;
using Microsoft.Xna.Framework;
using MenuBuddy;
using ScatterNote.Board;
using ScatterNote.Core.ViewModels.Notebook;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using TouchScreenBuddy;

namespace ScatterNote.Board
{
    public class NotebookGame : TouchGame
    {
        private NotebookViewModel _viewModel;
        private List<FlockManager> _flocks;

        public NotebookGame(NotebookViewModel viewModel)
        {
            Graphics.SupportedOrientations = DisplayOrientation.Portrait | DisplayOrientation.PortraitDown;
            // The setter checks ScreenManager for null, so during construction this assignment can
            // store the view model without touching any screen.
            ViewModel = viewModel;

            _flocks = new List<FlockManager>();

            // Game coordinates use a 1080x1920 portrait virtual space, matching the portrait-only
            // orientations above.
            VirtualResolution = new Point(1080, 1920);
            ScreenResolution = new Point(720, 1280);
            Fullscreen = false;
            UseDeviceResolution = true;
            Letterbox = false;
            LoadContentWithLoadingScreen = false;
        }

        private bool IsTablet
        {
            get
            {
                return false;
            }
        }

        public NotebookViewModel ViewModel
        {
            get
            {
                return _viewModel;
            }
            set
            {
                // The field is updated first and then copied to every open BoardView, so no open
                // board keeps an older view model.
                _viewModel = value;

                if (ScreenManager != null)
                {
                    List<BoardView> screens = ScreenManager.FindScreens<BoardView>();

                    foreach (BoardView screen in screens)
                    {
                        screen.ViewModel = value;
                    }
                }
            }
        }

        protected override void LoadContent()
        {
            base.LoadContent();

            ITouchManager manager = Services.GetService<ITouchManager>();

            // Gestures are set only when a touch manager service is registered, limiting
            // recognition to taps, double taps, holds, pinches and pinch completion.
            if (manager != null)
            {
                manager.SupportedGestures = Microsoft.Xna.Framework.Input.Touch.GestureType.DoubleTap |
                    Microsoft.Xna.Framework.Input.Touch.GestureType.PinchComplete |
                    Microsoft.Xna.Framework.Input.Touch.GestureType.Pinch |
                    Microsoft.Xna.Framework.Input.Touch.GestureType.Tap |
                    Microsoft.Xna.Framework.Input.Touch.GestureType.Hold;
            }
        }

        protected override void InitStyles()
        {
            // The board screen loads its card and connection fonts from the small font resource,
            // so these names decide which font the notes use.
            StyleSheet.SmallFontResource = @"Fonts\Roboto-Regular";
            StyleSheet.MediumFontResource = @"Fonts\Roboto-Regular";
            StyleSheet.LargeFontResource = @"Fonts\Roboto-Regular";

            StyleSheet.HighlightedSoundResource = string.Empty;
            StyleSheet.ClickedSoundResource = string.Empty;
            StyleSheet.CancelButtonSoundResource = string.Empty;

            StyleSheet.ClearColor = Color.White;

            base.InitStyles();
        }

        public override IScreen[] GetMainMenuScreenStack()
        {
            // The only starting screen is a BoardView that gets the current view model and this
            // game's own flock list.
            IScreen[] result = new IScreen[]
            {
                new BoardView(ViewModel, _flocks)
            };
            return result;
        }

        protected override void Update(GameTime gameTime)
        {
            base.Update(gameTime);
        }        

        public async Task PersistNoteLocations()
        {
            // Only the first BoardView found is saved; if none is open the task completes without
            // doing anything.
            BoardView screen = ScreenManager.FindScreens<BoardView>().FirstOrDefault();

            if (screen != null)
            {
                await screen.PersistNoteLocations();
            }
        }
   }
}
