/*
 * Runs the screen that shows one connection's name, description and full text, lets the user edit
 * them, and saves the edits through ConnectionViewModel.UpdateConnection when the toolbar's left
 * button is tapped or back is pressed with nothing else open. OnCreate binds the view to the view
 * model and subscribes to OnViewModelLoaded before calling Start, so the loaded handler can focus
 * the notes field once data arrives. The toolbar's right button opens or closes a navigation
 * drawer that is built on demand and found again by the id it is given. Each drawer item closes
 * the drawer first, then navigates, opens a popup or asks to archive.
 */
using System;
using System.Threading.Tasks;
using System.Timers;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Text;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using ScatterNote.Core.ViewModels;
using MobileCore.Droid.Activities;
using ReactiveUI;
using ScatterNote.Droid.Controls.Popups;
using MobileCore.Droid.Controls.NavigationDrawer;

namespace ScatterNote.Droid.Activities
{
    /// <summary>
    /// Activity for editing a single connection; its ViewModel is supplied through BaseActivity.
    /// </summary>
    [Activity(Label = "@string/app_name",
        Theme = "@style/AppTheme")]
    public class ConnectionActivity : BaseActivity<ConnectionViewModel>
    {
        /// <summary>
        /// Read-only label filled from NoteText.
        /// </summary>
        private TextView connection_notes_text;
        /// <summary>
        /// The edit fields get their text only through one-way bindings, so typed changes never
        /// reach the view model until UpdateConnection reads them.
        /// </summary>
        private EditText connection_title_edittext;

        private EditText connection_detail_edittext;
        private EditText connection_notes_edittext;

        /// <summary>
        /// Shimmer layouts are switched on by IsBusy while the connection loads.
        /// </summary>
        MobileCore.Droid.Controls.MCShimmerLayout connection_title_shimmer;
        MobileCore.Droid.Controls.MCShimmerLayout connection_detail_shimmer;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            SetContentView(Resource.Layout.connection_screen);

            connection_notes_text = FindViewById<TextView>(Resource.Id.connection_notes_text);

            connection_title_edittext = FindViewById<EditText>(Resource.Id.connection_title_edittext);

            connection_detail_edittext = FindViewById<EditText>(Resource.Id.connection_detail_edittext);

            connection_notes_edittext = FindViewById<EditText>(Resource.Id.connection_notes_edittext);

            // Sets the keyboard's action to Next for the detail field.
            connection_detail_edittext.ImeOptions = ImeAction.Next;
            // Sets only the input type reported to the keyboard, leaving the view's own text
            // handling unchanged, so the keyboard can show the Next action.
            connection_detail_edittext.SetRawInputType(InputTypes.ClassText);

            connection_title_shimmer = FindViewById<MobileCore.Droid.Controls.MCShimmerLayout>(Resource.Id.connection_title_shimmer_layout);

            connection_detail_shimmer = FindViewById<MobileCore.Droid.Controls.MCShimmerLayout>(Resource.Id.connection_detail_shimmer_layout);

            //Toolbar

            Toolbar = FindViewById<MobileCore.Droid.Controls.MCToolbar>(Resource.Id.mc_toolbar);
            // Left button saves: it runs the same update as a final back press.
            Toolbar.LeftButton.Click += connection_done_button_Click;
            Toolbar.RightButton.Click += RightButton_Click;

            // Each one-way binding pushes view-model values into the views; nothing flows back.
            this.OneWayBind(ViewModel, vm => vm.NoteText, v => v.connection_notes_text.Text);

            this.OneWayBind(ViewModel, vm => vm.Connection.Name, v => v.connection_title_edittext.Text);

            this.OneWayBind(ViewModel, vm => vm.Connection.Description, v => v.connection_detail_edittext.Text);

            this.OneWayBind(ViewModel, vm => vm.ConnectionDetail.FullText, v => v.connection_notes_edittext.Text);

            // IsBusy drives both shimmers and the toolbar spinner, so all three show loading
            // together.
            this.OneWayBind(ViewModel, vm => vm.IsBusy, v => v.connection_title_shimmer.Shimmer);
            this.OneWayBind(ViewModel, vm => vm.IsBusy, v => v.connection_detail_shimmer.Shimmer);

            this.OneWayBind(ViewModel, vm => vm.IsBusy, v => v.Toolbar.Spinning);

            // Removing before adding keeps the handler from being attached twice if OnCreate runs
            // again against the same view model.
            ViewModel.OnViewModelLoaded -= ViewModel_OnViewModelLoaded;
            ViewModel.OnViewModelLoaded += ViewModel_OnViewModelLoaded;

            // Start runs only after all bindings and the subscription exist; OnCreate returns
            // without waiting for it.
            RunOnUiThread(async () =>
            {
                await ViewModel.Start();
            });
        }

        /// <summary>
        /// Runs once per subscription, because it unsubscribes itself first.
        /// </summary>
        private void ViewModel_OnViewModelLoaded(object sender, EventArgs e)
        {
            ViewModel.OnViewModelLoaded -= ViewModel_OnViewModelLoaded;

            // The keyboard is forced visible only if the notes field actually took focus.
            if (connection_notes_edittext.RequestFocus())
            {
                Window.SetSoftInputMode(SoftInput.StateAlwaysVisible);
            }

            // Places the caret after the last character, e.g. a 12-character text puts the
            // selection at index 12.
            connection_notes_edittext.SetSelection(connection_notes_edittext.Text.Length);
        }

        /// <summary>
        /// Toggles the drawer: if a view with the drawer id is present it is closed, otherwise a
        /// new drawer is built.
        /// </summary>
        private void RightButton_Click(object sender, EventArgs e)
        {
            var exists = FindViewById<NavDrawer>(Resource.Id.connection_drawer_layout);

            if (exists != null)
            {
                exists.CloseNavDrawer();
            }
            else
            {
                // The keyboard is hidden before the drawer covers the screen.
                HideKeyboard();

                var container = FindViewById(Resource.Id.connection_container);

                var drawer = new NavDrawer(false, Resource.Layout.connection_nav_drawer_content, container, BaseContext, new Color(AndroidX.Core.Content.ContextCompat.GetColor(this, Resource.Color.mcgray)));
                // This id is what every later FindViewById uses to tell whether the drawer is
                // open.
                drawer.Id = Resource.Id.connection_drawer_layout;

                // Item handlers are attached to this drawer instance, so each new drawer gets its
                // own subscriptions.
                var appSettings = drawer.FindViewById(Resource.Id.connection_navdrawer_appsettings_button);
                appSettings.Click += NavDrawerSettingsClicked;

                var help = drawer.FindViewById(Resource.Id.connection_navdrawer_help_button);
                help.Click += NavDrawerHelpClicked;

                var archive = drawer.FindViewById(Resource.Id.connection_navdrawer_archive_button);
                archive.Click += NavDrawerArchiveClicked;

                var profile = drawer.FindViewById(Resource.Id.connection_navdrawer_profile_button);
                profile.Click += AccountSettings_Click;

                (container as ViewGroup).AddView(drawer, new ViewGroup.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent));
            }
        }

        /// <summary>
        /// Closes the drawer if present, then navigates, so the drawer is not left open behind the
        /// new screen.
        /// </summary>
        private void AccountSettings_Click(object sender, EventArgs e)
        {
            var exists = FindViewById<NavDrawer>(Resource.Id.connection_drawer_layout);
            if (exists != null)
            {
                exists.CloseNavDrawer();
            }

            ViewModel.Navigate("AccountSettings");
        }

        private void NavDrawerHelpClicked(object sender, EventArgs e)
        {
            var exists = FindViewById<NavDrawer>(Resource.Id.connection_drawer_layout);

            if (exists != null)
            {
                exists.CloseNavDrawer();
            }

            ViewModel.Navigate("NoteHelp");
        }

        private void NavDrawerSettingsClicked(object sender, EventArgs e)
        {
            var exists = FindViewById<NavDrawer>(Resource.Id.connection_drawer_layout);
            if (exists != null)
            {
                exists.CloseNavDrawer();
            }

            // The settings popup needs a loaded connection; with none, tapping does nothing beyond
            // closing the drawer.
            if (ViewModel.Connection != null)
            {
                var popup = new ConnectionPopupWindow(false, ViewModel.Connection, ViewModel.Note1, ViewModel.Note2, null, ViewModel, this, this);
            }
        }

        private void NavDrawerArchiveClicked(object sender, EventArgs e)
        {
            var exists = FindViewById<NavDrawer>(Resource.Id.connection_drawer_layout);
            if (exists != null)
            {
                exists.CloseNavDrawer();
            }

            // Archiving is offered only when a connection is loaded.
            if (ViewModel.Connection != null)
            {
                // Yes calls ConfirmedArchiveConnection; No has no action and only dismisses.
                DisplayConfirmation(new MobileCore.Core.Alerts.AlertDisplay()
                {
                    Title = "Archive Connection",
                    Message = "Are you sure you want to archive this connection?\nIt can be restored later from the Archived Items screen.",
                    ConfirmAction = new MobileCore.Core.Alerts.AlertAction()
                    {
                        ButtonTitle = "Yes",
                        Action = ConfirmedArchiveConnection
                    },
                    DenyAction = new MobileCore.Core.Alerts.AlertAction()
                    {
                        ButtonTitle = "No",
                        Action = null
                    }
                });
            }
        }

        /// <summary>
        /// Archives whatever ViewModel.Connection holds when Yes is tapped.
        /// </summary>
        private async void ConfirmedArchiveConnection()
        {
            await ViewModel.ArchiveConnection(ViewModel.Connection);
        }

        async void connection_done_button_Click(object sender, EventArgs e)
        {
            await UpdateConnection();
        }

        /// <summary>
        /// Passes the current text of the three edit fields, since the one-way bindings never copy
        /// edits back.
        /// </summary>
        async Task UpdateConnection()
        {
            await ViewModel.UpdateConnection(connection_title_edittext.Text, connection_detail_edittext.Text, connection_notes_edittext.Text);
        }

        /// <summary>
        /// Back closes the topmost layer first: child popup, then confirmation popup, then drawer;
        /// only with none of them open does it save.
        /// </summary>
        public override async void OnBackPressed()
        {
            // check for popup open...(in priority order)

            var childPopup = FindViewById<MobileCore.Droid.Controls.Popups.BasePopupWindow>(Resource.Id.scatternote_child_popup);

            var confirmPopup = FindViewById<MobileCore.Droid.Controls.Popups.BasePopupWindow>(Resource.Id.scatternote_confirmation_popup);

            var drawerExists = FindViewById<NavDrawer>(Resource.Id.connection_drawer_layout);

            if (childPopup != null)
            {
                childPopup.CloseWindow();
            }
            else if (confirmPopup != null)
            {
                confirmPopup.CloseWindow();
            }
            else if (drawerExists != null)
            {
                drawerExists.CloseNavDrawer();
            }
            else
            {
                // close the screen...
                await UpdateConnection();
            }
        }
    }
}
