/*
 * Hosts an interactive notebook canvas: a game view draws the notes while ordinary Android views
 * around it show a quick-edit panel, a scatter-note prompt, floating buttons and a lazily built
 * navigation drawer. OnCreate resolves a NotebookViewModel, registers the activity as its alert
 * and keyboard handler, binds views to it through ReactiveUI, and only then builds a NotebookGame
 * over that same view model and runs it. View-model flags such as ShowQuickView,
 * ShowScatterNotePopup and Notebook.ManualCamera drive slide transitions that show or hide the
 * panels. Text typed into the quick view reaches the model only through OnEditorAction, which
 * writes the selected item and saves it in the background. OnBackPressed closes the topmost layer
 * one press at a time.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using AndroidX.ConstraintLayout.Widget;
using Google.Android.Material.Button;
using Google.Android.Material.FloatingActionButton;
using Microsoft.Xna.Framework;
using MobileCore.Core.Container;
using MobileCore.Core.Routing;
using MobileCore.Core.Services.Interfaces;
using MobileCore.Droid;
using MobileCore.Droid.Controls;
using MobileCore.Droid.Controls.NavigationDrawer;
using MobileCore.Droid.Controls.Popups;
using MobileCore.Droid.Converters;
using MobileCore.Droid.Extensions;
using ReactiveUI;
using ScatterNote.Board;
using ScatterNote.Core.ViewModels.Notebook;
using ScatterNote.Data.ReactiveModels;
using ScatterNote.Droid.Controls.Popups;
using System;
using System.ComponentModel;
using System.Reactive.Threading.Tasks;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Xamarin.Essentials;

namespace ScatterNote.Droid.Activities
{
    /// <summary>
    /// The base class is the MonoGame Android activity, which is what lets a NotebookGame run
    /// inside it. The implemented interfaces let the view model call back into this screen for
    /// alerts, confirmations and hiding the keyboard.
    /// </summary>
    [Activity(Label = "@string/app_name", Theme = "@style/AppTheme")]
    public class NotebookActivity : AndroidGameActivity, IAlertHandler, IKeyboardHandler, INotifyPropertyChanged, IViewFor<NotebookViewModel>, TextView.IOnEditorActionListener, IScreenPresentationHandler
    {
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raising PropertyChanged is what lets the WhenAnyValue chains in SetupBindings, which
        /// start at this.ViewModel, notice when the view model is replaced.
        /// </summary>
        private void NotifyPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        private LinearLayout quickview_layout;
        private EditText quickview_title_edittext;
        private EditText quickview_detail_textview;
        private MCCardView quickview_color_cardview;
        private Button quickview_edit_button;
        private FrameLayout quickview_color_button;

        private MCCardView scatternotemessage_card;
        private MaterialButton scatternotemessage_cancel;
        private MaterialButton scatternotemessage_done;

        /// <summary>
        /// Found in OnCreate before the view model exists. Its title and spinner are bound in
        /// SetupBindings.
        /// </summary>
        private MCToolbar Toolbar;

        private FloatingActionButton notebook_reset_button;
        private FloatingActionButton notebook_addnote_button;
        private MCFloatingActionButton notebook_scatternote_button;
        private Android.Transitions.Slide quickviewTransition;
        private Android.Transitions.Slide messageTransition;

        private NotebookViewModel viewModel;
        protected NotebookViewModel CreateViewModel() => DependencyContainer.Get<NotebookViewModel>();

        /// <summary>
        /// Stays null until the end of OnCreate, which is why OnPause reaches it through a
        /// null-conditional call.
        /// </summary>
        private NotebookGame Game { get; set; }

        public NotebookViewModel ViewModel
        {
            get => viewModel;
            // Notifies only on a real change, so assigning the same instance does not re-run the
            // bindings.
            set
            {
                if (viewModel != value)
                {
                    viewModel = value;
                    NotifyPropertyChanged();
                }
            }
        }

        object IViewFor.ViewModel
        {
            get => viewModel;
            // A hard cast, so assigning an object of any other type throws InvalidCastException,
            // while null passes through.
            set => ViewModel = (NotebookViewModel)value;
        }

        /// <summary>
        /// The order matters here: FindViews must run before SetupBindings because the bindings and
        /// editor listeners dereference those fields, and the game is built last because its
        /// constructor takes the finished view model.
        /// </summary>
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            SetContentView(Resource.Layout.activity_notebook);

            Toolbar = FindViewById<MCToolbar>(Resource.Id.notebook_toolbar);
            Toolbar.LeftButton.Click += LeftButton_Click;
            Toolbar.RightButton.Click += RightButton_Click;

            ViewModel = CreateViewModel();
            ViewModel.AlertHandler = this;
            ViewModel.KeyboardHandler = this;
            FindViews();
            SetupBindings();

            Game = new NotebookGame(ViewModel);

            // Create the GameView
            var gameView = (View)Game.Services.GetService(typeof(View));

            // The game view joins the same constraint layout that the navigation drawer later
            // attaches to.
            var container = FindViewById<ConstraintLayout>(Resource.Id.notebook_constraintlayout);
            container.AddView(gameView);

            // Start the game
            Game.Run();
        }

        /// <summary>
        /// When no view with the drawer id is present, a new drawer is built and attached. When one
        /// is present, this click asks it to close instead.
        /// </summary>
        private void RightButton_Click(object sender, EventArgs e)
        {
            var navDrawer = FindViewById<NavDrawer>(Resource.Id.notebook_navdrawer);

            if (navDrawer == null)
            {
                var contentView = FindViewById(Resource.Id.notebook_constraintlayout);
                var newNavDrawer = new NavDrawer(false,
                                               Resource.Menu.notebook_menu,
                                               contentView,
                                               BaseContext,
                                               new Android.Graphics.Color(AndroidX.Core.Content.ContextCompat.GetColor(this, Resource.Color.primaryLighterColor)));
                // Giving the drawer this id is what lets later FindViewById calls here, in the
                // menu handlers and in OnBackPressed find it. Without the id, every click would
                // add another drawer.
                newNavDrawer.Id = Resource.Id.notebook_navdrawer;
                var archiveButton = newNavDrawer.FindViewById(Resource.Id.notebooknavdrawer_archive);
                archiveButton.Click += Notebooknavdrawer_archive_Click;
                var settingsButton = newNavDrawer.FindViewById(Resource.Id.notebooknavdrawer_settings);
                settingsButton.Click += Notebooknavdrawer_settings_Click;
                var helpButton = newNavDrawer.FindViewById(Resource.Id.notebooknavdrawer_help);
                helpButton.Click += Notebooknavdrawer_help_Click;
                var accountButton = newNavDrawer.FindViewById(Resource.Id.notebooknavdrawer_account);
                accountButton.Click += AccountSettings_Click;
                // contentView is the notebook constraint layout. The drawer is added with
                // match-parent sizing so it covers that layout.
                var parent = contentView as ViewGroup;
                var ps = new ViewGroup.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent);
                parent.AddView(newNavDrawer, ps);
            }
            else
            {
                navDrawer.CloseNavDrawer();
            }
        }

        /// <summary>
        /// Each menu handler closes the drawer first, so the drawer is gone before the next screen
        /// or popup appears.
        /// </summary>
        private void Notebooknavdrawer_help_Click(object sender, EventArgs e)
        {
            var navDrawer = FindViewById<NavDrawer>(Resource.Id.notebook_navdrawer);
            if (navDrawer != null)
                navDrawer.CloseNavDrawer();

            ViewModel.Navigate("NotebookHelp");
        }

        private void AccountSettings_Click(object sender, EventArgs e)
        {
            var navDrawer = FindViewById<NavDrawer>(Resource.Id.notebook_navdrawer);
            if (navDrawer != null)
                navDrawer.CloseNavDrawer();

            ViewModel.Navigate("AccountSettings");
        }

        private void Notebooknavdrawer_settings_Click(object sender, EventArgs e)
        {
            var navDrawer = FindViewById<NavDrawer>(Resource.Id.notebook_navdrawer);
            if (navDrawer != null)
                navDrawer.CloseNavDrawer();

            // Settings need a loaded notebook. When none is loaded, the click only closes the
            // drawer.
            if (ViewModel.Notebook != null)
            {
                var settingsPopup = new NotebookPopupWindow(false, ViewModel.Notebook, null, ViewModel, this, this);
            }
        }

        private void Notebooknavdrawer_archive_Click(object sender, EventArgs e)
        {
            var navDrawer = FindViewById<NavDrawer>(Resource.Id.notebook_navdrawer);
            if (navDrawer != null)
                navDrawer.CloseNavDrawer();

            if (ViewModel.Notebook != null)
            {
                // Choosing "No" runs no action, so the notebook is left as it is. Only "Yes"
                // reaches ConfirmedArchiveNotebook.
                var alertDisplay = new MobileCore.Core.Alerts.AlertDisplay
                {
                    Title = "Archive Notebook",
                    Message = "Are you sure you want to archive this notebook?\nIt can be restored later from the Archived Items screen.",
                    ConfirmAction = new MobileCore.Core.Alerts.AlertAction
                    {
                        ButtonTitle = "Yes",
                        Action = ConfirmedArchiveNotebook,
                    },
                    DenyAction = new MobileCore.Core.Alerts.AlertAction
                    {
                        ButtonTitle = "No",
                        Action = null,
                    },
                };
                DisplayConfirmation(alertDisplay);
            }
        }

        /// <summary>
        /// Reads ViewModel.Notebook when the user confirms, not when the dialog opened, so it
        /// archives whichever notebook is current at that moment.
        /// </summary>
        async private void ConfirmedArchiveNotebook()
        {
            await ViewModel.ArchiveNotebook(ViewModel.Notebook);
        }

        private void LeftButton_Click(object sender, EventArgs e)
        {
            OnBackPressed();
        }

        /// <summary>
        /// Becomes the top presenter only after ViewModel.Resume has finished. The parameterless
        /// UpdateNote and UpdateConnection overloads then run one after the other.
        /// </summary>
        protected async override void OnResume()
        {
            base.OnResume();

            await ViewModel.Resume();

            (ApplicationContext as IApp).SetTopPresenter(this);

            await ViewModel.UpdateNote();
            await ViewModel.UpdateConnection();
        }

        protected override void OnPause()
        {
            // Saving note positions runs on the thread pool and is not awaited, so base.OnPause
            // returns without waiting for the save.
            _ = Task.Run(() =>
             {
                 return Game?.PersistNoteLocations();
             });

            base.OnPause();
        }

        /// <summary>
        /// Clearing ManualCamera makes the ManualCamera subscription call UpdateResetButton(false),
        /// which slides this button out again.
        /// </summary>
        private void ResetButton_Click(object sender, System.EventArgs e)
        {
            if (ViewModel.Notebook != null)
                ViewModel.Notebook.ManualCamera = false;
        }

        private void FindViews()
        {
            quickview_layout = FindViewById<LinearLayout>(Resource.Id.notebook_quickview_view);
            quickview_title_edittext = FindViewById<EditText>(Resource.Id.notebook_quickview_title);
            quickview_detail_textview = FindViewById<EditText>(Resource.Id.notebook_quickview_detail);
            quickview_color_cardview = FindViewById<MCCardView>(Resource.Id.notebook_quickview_color_cardview);
            quickview_edit_button = FindViewById<Button>(Resource.Id.notebook_quickview_edit);
            quickview_edit_button.Click += Quickview_edit_button_Click;
            quickview_color_button = FindViewById<FrameLayout>(Resource.Id.notebook_quickview_color);
            quickview_color_button.Click += Quickview_color_button_Click;

            // The panels start hidden. Because UpdateQuickView and UpdateMessage compare against
            // the current visibility, a first emission of false leaves them alone without
            // animating.
            quickview_layout.Visibility = ViewStates.Gone;

            // A Done action plus a plain-text raw input type makes the keyboard show Done instead
            // of Enter, so pressing it reaches OnEditorAction.
            quickview_detail_textview.ImeOptions = Android.Views.InputMethods.ImeAction.Done;
            quickview_detail_textview.SetRawInputType(Android.Text.InputTypes.ClassText);

            scatternotemessage_card = FindViewById<MCCardView>(Resource.Id.notebook_scatternotemessage_card);
            scatternotemessage_cancel = FindViewById<MaterialButton>(Resource.Id.notebook_scatternotemessage_cancel);
            scatternotemessage_done = FindViewById<MaterialButton>(Resource.Id.notebook_scatternotemessage_done);

            scatternotemessage_card.Visibility = ViewStates.Gone;
            scatternotemessage_cancel.Click += Scatternotemessage_cancel_Click;
            scatternotemessage_done.Click += Scatternotemessage_done_Click;

            notebook_reset_button = FindViewById<FloatingActionButton>(Resource.Id.notebook_reset);
            notebook_reset_button.Visibility = ViewStates.Gone;
            notebook_reset_button.Click += ResetButton_Click;

            notebook_addnote_button = FindViewById<FloatingActionButton>(Resource.Id.notebook_addnote);
            notebook_addnote_button.Click += CreateNote_Click;

            notebook_scatternote_button = FindViewById<MCFloatingActionButton>(Resource.Id.notebook_scatternote);
            notebook_scatternote_button.Click += Notebook_scatternote_button_Click;
        }

        private void Scatternotemessage_cancel_Click(object sender, EventArgs e)
        {
            ViewModel.CancelScatterNote();
        }

        private void Scatternotemessage_done_Click(object sender, EventArgs e)
        {
            ViewModel.FinishScatterNote();
        }

        private void Quickview_color_button_Click(object sender, EventArgs e)
        {
            // Every property change raised by the color popup triggers a save through
            // Popup_PropertyChanged.
            var colorPopup = new ColorPopupWindow(ViewModel.SelectedItem, this, this);
            colorPopup.PropertyChanged += Popup_PropertyChanged;
        }

        /// <summary>
        /// Ignores the sender and the property name. It saves whatever item is selected when the
        /// event fires, as a note or as a connection depending on its runtime type, and does
        /// nothing for any other type.
        /// </summary>
        private async void Popup_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (ViewModel.SelectedItem is NoteReactiveModel note)
            {
                await ViewModel.UpdateNote(note);
            }
            else if (ViewModel.SelectedItem is ConnectionReactiveModel connection)
            {
                await ViewModel.UpdateConnection(connection);
            }
        }

        private void Quickview_edit_button_Click(object sender, EventArgs e)
        {
            ViewModel.NavigateToSelectedItem();
        }

        /// <summary>
        /// Every binding here flows from the view model to the views only. Edits to the title and
        /// detail go back to the model through OnEditorAction.
        /// </summary>
        private void SetupBindings()
        {
            this.OneWayBind(ViewModel, vm => vm.Notebook.Name, v => v.Toolbar.Title);
            this.OneWayBind(ViewModel, vm => vm.SelectedItem.Name, v => v.quickview_title_edittext.Text);
            // The converter lets a null description reach the EditText as a string.
            this.OneWayBind(ViewModel, vm => vm.SelectedItem.Description, v => v.quickview_detail_textview.Text, null, new MobileCore.Core.Converters.NullToStringConverter());
            this.OneWayBind(ViewModel, vm => vm.SelectedItem.Color, v => v.quickview_color_cardview.CardColor, null, new StringToColorConverter());
            // Each emission of ShowQuickView toggles the quick-edit panel through UpdateQuickView.
            this.WhenAnyValue(x => x.ViewModel.ShowQuickView)
                .Subscribe(x => UpdateQuickView(x));

            quickview_title_edittext.SetOnEditorActionListener(this);
            quickview_detail_textview.SetOnEditorActionListener(this);

            this.WhenAnyValue(x => x.ViewModel.ShowScatterNotePopup)
                .Subscribe(x => UpdateMessage(x));

            // The reset button is meant to be visible only while the camera is under manual
            // control.
            this.WhenAnyValue(x => x.ViewModel.Notebook.ManualCamera)
                .Subscribe(x => UpdateResetButton(x));

            // Hands the view model a callback so that view-model logic can open the connection
            // editor on this screen.
            ViewModel.CreateConnectionPopup = CreateConnectionPopup;

            this.OneWayBind(ViewModel, vm => vm.IsBusy, v => v.Toolbar.Spinning);

            // The scatter-note button's background switches between the two accent colors as
            // TypewriterAvailable changes.
            this.OneWayBind(ViewModel, vm => vm.TypewriterAvailable, v => v.notebook_scatternote_button.BackgroundColor, null, new BoolToColorConverter(Resource.Color.accentLightColor, Resource.Color.accentDarkColor));
        }

        /// <summary>
        /// The id is what lets OnBackPressed find and close this popup.
        /// </summary>
        public void CreateConnectionPopup(ConnectionReactiveModel connection, NoteReactiveModel note1, NoteReactiveModel note2)
        {
            var connectionPopup = new ConnectionPopupWindow(true, connection, note1, note2, ViewModel, null, this, this);
            connectionPopup.Id = Resource.Id.connection_popup_window;
        }

        /// <summary>
        /// Each press handles only the first layer that applies, in this order: a non-normal
        /// notebook state, the note popup, the connection popup, the drawer, the selection, and
        /// finally leaving the screen. For example, with the drawer open and an item selected, the
        /// first press closes the drawer, the second clears the selection and the third exits.
        /// base.OnBackPressed is never called.
        /// </summary>
        public override void OnBackPressed()
        {
            var noteWindow = FindViewById<BasePopupWindow>(Resource.Id.note_popup_window);
            var connectionWindow = FindViewById<BasePopupWindow>(Resource.Id.connection_popup_window);
            var navDrawer = FindViewById<NavDrawer>(Resource.Id.notebook_navdrawer);

            // Any state other than Normal is cancelled through CancelScatterNote, whichever popups
            // are open at the time.
            if (ViewModel.CurrentState != NotebookState.Normal)
            {
                ViewModel.CancelScatterNote();
            }
            else if (noteWindow != null)
            {
                noteWindow.CloseWindow();
            }
            else if (connectionWindow != null)
            {
                connectionWindow.CloseWindow();
            }
            else if (navDrawer != null)
            {
                navDrawer.CloseNavDrawer();
            }
            else if (ViewModel.SelectedItem != null)
            {
                ViewModel.SetSelectedItem(null);
            }
            else
            {
                ViewModel.ExitScreen();
            }
        }

        private void UpdateQuickView(bool showQuickView)
        {
            // Quick view and message visibility follow the same pattern: build a 250 ms slide
            // once, reuse it, and start it before changing Visibility so the transition can
            // capture both the old and the new layout.
            var state = showQuickView ? ViewStates.Visible : ViewStates.Gone;

            if (quickview_layout.Visibility != state)
            {
                if (quickviewTransition == null)
                {
                    // Slides the panel in from the bottom edge and targets only the quick-view
                    // layout, so its siblings move without animating.
                    quickviewTransition = new Android.Transitions.Slide(GravityFlags.Bottom);
                    quickviewTransition.SetDuration(250);
                    quickviewTransition.AddTarget(Resource.Id.notebook_quickview_view);
                }
                Android.Transitions.TransitionManager.BeginDelayedTransition(quickview_layout.Parent as ViewGroup, quickviewTransition);
                quickview_layout.Visibility = state;
            }
        }

        private void UpdateMessage(bool showMessage)
        {
            var state = showMessage ? ViewStates.Visible : ViewStates.Gone;

            if (scatternotemessage_card.Visibility != state)
            {
                if (messageTransition == null)
                {
                    // The message card slides in from the top, the opposite edge from the quick
                    // view.
                    messageTransition = new Android.Transitions.Slide(GravityFlags.Top);
                    messageTransition.SetDuration(250);
                    messageTransition.AddTarget(Resource.Id.notebook_scatternotemessage_card);
                }
                Android.Transitions.TransitionManager.BeginDelayedTransition(scatternotemessage_card.Parent as ViewGroup, messageTransition);
                scatternotemessage_card.Visibility = state;
            }
        }

        /// <summary>
        /// Unlike the two methods above, this builds a new transition on every call and runs it
        /// even when the visibility does not change.
        /// </summary>
        private void UpdateResetButton(bool manualCamera)
        {
            var resetTransition = new Android.Transitions.Slide(GravityFlags.Right);
            resetTransition.SetDuration(250);
            resetTransition.AddTarget(Resource.Id.notebook_reset);
            Android.Transitions.TransitionManager.BeginDelayedTransition(notebook_reset_button.Parent as ViewGroup, resetTransition);
            notebook_reset_button.Visibility = manualCamera ? ViewStates.Visible : ViewStates.Gone;
        }

        private void CreateNote_Click(object sender, System.EventArgs eventArgs)
        {
            // A new, empty NoteReactiveModel is opened in the note popup only when CanCreateNote
            // allows it.
            if (ViewModel.CanCreateNote())
            {
                var notePopup = new NotePopupWindow(true, new NoteReactiveModel(), ViewModel, null, this, this);
                // Matches the id that OnBackPressed looks up, so a back press closes this popup
                // before anything else except a non-normal state.
                notePopup.Id = Resource.Id.note_popup_window;
            }
        }

        private void Notebook_scatternote_button_Click(object sender, EventArgs e)
        {
            ViewModel.StartScatterNote();
        }

        /// <summary>
        /// Tells the two quick-view fields apart by view id. It copies the text into the selected
        /// item, clears focus and saves in the background, and does nothing when no item is
        /// selected.
        /// </summary>
        public bool OnEditorAction(TextView v, [GeneratedEnum] ImeAction actionId, KeyEvent e)
        {
            if (ViewModel.SelectedItem != null)
            {
                var handled = false;

                if (v.Id == quickview_title_edittext.Id)
                {
                    ViewModel.SelectedItem.Name = v.Text;
                    quickview_title_edittext.ClearFocus();
                    handled = true;
                }
                else if (v.Id == quickview_detail_textview.Id)
                {
                    ViewModel.SelectedItem.Description = v.Text;
                    quickview_detail_textview.ClearFocus();
                    handled = true;
                }

                if (handled)
                {
                    // The runtime type picks the save path. A NoteReactiveModel goes to
                    // UpdateNote, a ConnectionReactiveModel goes to UpdateConnection, and any
                    // other type is not saved.
                    var noteModel = (ViewModel.SelectedItem as NoteReactiveModel);
                    var connectionModel = (ViewModel.SelectedItem as ConnectionReactiveModel);
                    if (noteModel != null)
                    {
                        _ = Task.Run(() =>
                        {
                            return ViewModel.UpdateNote(noteModel);
                        });
                    }
                    else if (connectionModel != null)
                    {
                        _ = Task.Run(() =>
                        {
                            return ViewModel.UpdateConnection(connectionModel);
                        });
                    }
                }
            }
            // Always returns false, so the TextView's default handling of the action still runs
            // after the model is updated.
            return false;
        }

        public override void OnRequestPermissionsResult(int requestCode,
                                                        string[] permissions,
                                                        [GeneratedEnum] Permission[] grantResults)
        {
            // Passes permission results to Xamarin.Essentials so that its pending permission
            // requests can complete.
            Platform.OnRequestPermissionsResult(requestCode, permissions, grantResults);

            base.OnRequestPermissionsResult(requestCode, permissions, grantResults);
        }

        public void DisplayAlert(MobileCore.Core.Alerts.AlertDisplay alertDisplay)
        {
            this.DisplayAlertDialog(alertDisplay);
        }

        public void DisplayConfirmation(MobileCore.Core.Alerts.AlertDisplay dialog)
        {
            this.DisplayConfirmationDialog(dialog);
        }

        /// <summary>
        /// Hides the soft keyboard only when some view has focus and the input method is accepting
        /// text. Otherwise the call does nothing.
        /// </summary>
        public void HideKeyboard()
        {
            var inputMethodManager = (InputMethodManager)GetSystemService(Context.InputMethodService);

            if (CurrentFocus != null
                && inputMethodManager.IsAcceptingText)
            {
                inputMethodManager.HideSoftInputFromWindow(CurrentFocus.WindowToken, HideSoftInputFlags.None);
            }
        }

        public void Present(IScreenPresentationHandler screen, NavigationType navigationType)
        {
        }
    }
}
