/*
 * Shows and edits one note. The view model's note name, description and detail text flow one way
 * into three edit fields, and IsBusy drives two shimmer layouts and the toolbar spinner. Because
 * every binding is one-way, typed text reaches the view model only when UpdateNote passes the
 * fields' current text. That happens on the toolbar's left button, or on back press when no popup
 * or drawer is open. The right button toggles a drawer menu that is built on demand. Its entries
 * close the drawer first, then navigate, open a note settings popup or ask before archiving. After
 * the view model's first load event, the notes field gets focus and the keyboard.
 */
using System;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;

using Android.App;
using Android.Graphics;
using Android.OS;
using Android.Text;
using Android.Util;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using AndroidX.Core.Content;
using AndroidX.Fragment.App;

using MobileCore.Core.Alerts;
using MobileCore.Core.Services;
using MobileCore.Core.Services.Interfaces;
using MobileCore.Droid.Activities;
using MobileCore.Droid.Controls;
using MobileCore.Droid.Controls.NavigationDrawer;
using MobileCore.Droid.Controls.Popups;
using MobileCore.Droid.Extensions;

using ReactiveUI;

using ScatterNote.Core.ViewModels;
using ScatterNote.Droid.Controls.Popups;

namespace ScatterNote.Droid.Activities
{
    [Activity(Label = "@string/app_name", Theme = "@style/AppTheme")]
    public class NoteActivity : BaseActivity<NoteViewModel>
    {
        /// <summary>
        /// Found once in OnCreate. UpdateNote reads their Text at save time, so these are the only
        /// path from the user's typing back to the view model.
        /// </summary>
        private EditText      note_title_edittext;
        private EditText      note_detail_edittext;
        private EditText      note_notes_edittext;
        private MCShimmerLayout note_title_shimmer;
        private MCShimmerLayout note_detail_shimmer;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            SetContentView(Resource.Layout.NoteLayout);
            
            note_title_edittext = FindViewById<EditText>(Resource.Id.note_title_edittext);
            note_detail_edittext = FindViewById<EditText>(Resource.Id.note_detail_edittext);
            note_notes_edittext = FindViewById<EditText>(Resource.Id.note_notes_edittext);
            // Setting the IME action together with a raw text input class makes the keyboard offer
            // Next for the detail field. SetRawInputType changes only what the keyboard is told,
            // not how the field itself displays text.
            note_detail_edittext.ImeOptions = ImeAction.Next;
            note_detail_edittext.SetRawInputType(InputTypes.ClassText);

            note_title_shimmer = FindViewById<MCShimmerLayout>(Resource.Id.note_title_shimmer);
            note_detail_shimmer = FindViewById<MCShimmerLayout>(Resource.Id.note_detail_shimmer);

            Toolbar = FindViewById<MCToolbar>(Resource.Id.note_toolbar);
            Toolbar.LeftButton.Click += Note_done_button_Click;
            Toolbar.RightButton.Click += RightButton_Click;

            // One-way: later changes to Note or NoteDetail overwrite the fields, but edits in the
            // fields never flow back.
            this.OneWayBind(ViewModel, vm => vm.Note.Name, v => v.note_title_edittext.Text);
            this.OneWayBind(ViewModel, vm => vm.Note.Description, v => v.note_detail_edittext.Text);
            this.OneWayBind(ViewModel, vm => vm.NoteDetail.FullText, v => v.note_notes_edittext.Text);

            // The same IsBusy value animates both shimmers and spins the toolbar, so all three
            // start and stop together.
            this.OneWayBind(ViewModel, vm => vm.IsBusy, v => v.note_title_shimmer.Shimmer);
            this.OneWayBind(ViewModel, vm => vm.IsBusy, v => v.note_detail_shimmer.Shimmer);
            this.OneWayBind(ViewModel, vm => vm.IsBusy, v => v.Toolbar.Spinning);

            // Removing before adding leaves at most one subscription of this handler from this
            // activity, even if OnCreate runs again against the same view model.
            ViewModel.OnViewModelLoaded -= ViewModel_OnViewModelLoaded;
            ViewModel.OnViewModelLoaded += ViewModel_OnViewModelLoaded;

            // OnCreate returns without waiting. Start completes later on the UI thread and raises
            // OnViewModelLoaded, which the handler above is already listening for.
            RunOnUiThread(async () =>
            {
                await ViewModel.Start();
                return;
            });
        }

        private void ViewModel_OnViewModelLoaded(object sender, EventArgs e)
        {
            // The handler unsubscribes itself, so the focus and keyboard setup below happens only
            // on the first load.
            ViewModel.OnViewModelLoaded -= ViewModel_OnViewModelLoaded;

            // The keyboard is forced visible only if the notes field actually took focus.
            if(note_notes_edittext.RequestFocus())
            {
                Window.SetSoftInputMode(SoftInput.StateAlwaysVisible);
            }

            //sets cursor to end of text
            note_notes_edittext.SetSelection(note_notes_edittext.Text.Length);
        }

        /// <summary>
        /// The drawer's presence, found by its view ID, is the open/closed state. If it is absent,
        /// a fresh drawer is built, given that ID and added to the layout. If it is present, it is
        /// closed. A second tap therefore closes the drawer rather than stacking another one.
        /// </summary>
        private void RightButton_Click(object sender, EventArgs e)
        {
            var nav = FindViewById<NavDrawer>(Resource.Id.notebooks_nav_drawer);

            if (nav == null)
            {
                // Hides the keyboard before the drawer covers the screen, since the notes field
                // usually has focus from the load handler.
                HideKeyboard();

                var parent = FindViewById(Resource.Id.note_constraint_layout);
                var navdrawer = new NavDrawer(false, Resource.Layout.NavDrawer_NotePopupMenu, parent, this.BaseContext, new Color(ContextCompat.GetColor(this, Resource.Color.mc_dimmed)));
                // This ID is what RightButton_Click, the menu handlers and OnBackPressed look up
                // to find the open drawer.
                navdrawer.Id = Resource.Id.notebooks_nav_drawer;

                var notenavdrawer_settings = navdrawer.FindViewById(Resource.Id.notenavdrawer_settings);
                notenavdrawer_settings.Click += Notenavdrawer_settings_Click;

                var notenavdrawer_help = navdrawer.FindViewById(Resource.Id.notenavdrawer_help);
                notenavdrawer_help.Click += Notenavdrawer_help_Click;

                var notenavdrawer_archive = navdrawer.FindViewById(Resource.Id.notenavdrawer_archive);
                notenavdrawer_archive.Click += Notenavdrawer_archive_Click;

                var accountsettings = navdrawer.FindViewById(Resource.Id.notenavdrawer_accountsettings);
                accountsettings.Click += AccountSettings_Click;

                // The drawer is attached to the constraint layout with match-parent size, so it
                // covers that whole layout.
                var parentView = parent as ViewGroup;
                parentView.AddView(navdrawer, new ViewGroup.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent));
            }
            else
            {
                nav.CloseNavDrawer();
            }
        }

        /// <summary>
        /// Like every drawer entry here, it closes the drawer if present before acting, so the
        /// drawer does not remain on top of the next screen.
        /// </summary>
        private void Notenavdrawer_help_Click(object sender, EventArgs e)
        {
            var nav = FindViewById<NavDrawer>(Resource.Id.notebooks_nav_drawer);
            if (nav != null)
            {
                nav.CloseNavDrawer();
            }

            ViewModel.Navigate("NoteHelp");
        }

        private void Notenavdrawer_settings_Click(object sender, EventArgs e)
        {
            var nav = FindViewById<NavDrawer>(Resource.Id.notebooks_nav_drawer);
            if (nav != null)
            {
                nav.CloseNavDrawer();
            }

            // Nothing happens while Note is still null, for example before Start has loaded it.
            // The popup is constructed but not kept in a field.
            if(ViewModel.Note != null)
            {
                var popup = new NotePopupWindow(false, ViewModel.Note, null, ViewModel, this, this);
            }
        }

        private void AccountSettings_Click(object sender, EventArgs e)
        {
            var nav = FindViewById<NavDrawer>(Resource.Id.notebooks_nav_drawer);
            if (nav != null)
            {
                nav.CloseNavDrawer();
            }

            ViewModel.Navigate("AccountSettings");
        }

        private void Notenavdrawer_archive_Click(object sender, EventArgs e)
        {
            var nav = FindViewById<NavDrawer>(Resource.Id.notebooks_nav_drawer);
            if (nav != null)
            {
                nav.CloseNavDrawer();
            }

            if(ViewModel.Note != null)
            {
                // Yes runs ConfirmedArchiveNote. No carries a null action. As with the settings
                // entry, no dialog appears while Note is null.
                var archive = new AlertDisplay
                {
                    Title = "Archive Note",
                    Message = "Are you sure you want to archive this note?\nIt can be restored later from the Archived Items screen.",
                    ConfirmAction = new AlertAction
                    {
                        ButtonTitle = "Yes",
                        Action = () => ConfirmedArchiveNote()
                    },
                    DenyAction = new AlertAction
                    {
                        ButtonTitle = "No",
                        Action = null
                    }
                };

                DisplayConfirmation(archive);
            }
        }

        /// <summary>
        /// Reads ViewModel.Note when Yes is tapped, not when the dialog was built.
        /// </summary>
        private async void ConfirmedArchiveNote()
        {
            await ViewModel.ArchiveNote(ViewModel.Note);
        }

        private async void Note_done_button_Click(object sender, EventArgs e)
        {
            await UpdateNote();
        }

        /// <summary>
        /// Sends the current text of all three fields, because the one-way bindings never write
        /// user edits back into the view model.
        /// </summary>
        private async Task UpdateNote()
        {
            await ViewModel.UpdateNote(note_title_edittext.Text, note_detail_edittext.Text, note_notes_edittext.Text);
        }

        /// <summary>
        /// Each press closes only the first open overlay in this order: single-tap popup, multi-tap
        /// popup, nav drawer. Only when none is open does it save through UpdateNote. The base
        /// handler is never called, so the back press alone does not finish the activity.
        /// </summary>
        public override async void OnBackPressed()
        {
            var singleTapAddPopupWindow   = FindViewById<BasePopupWindow>(Resource.Id.notes_single_tap_add_popup);
            var multiTapAddPopupWindow   = FindViewById<BasePopupWindow>(Resource.Id.note_multi_tap_add_popup);
            var navDrawer = FindViewById<NavDrawer>(Resource.Id.notebooks_nav_drawer);

            if (singleTapAddPopupWindow != null)
            {
                singleTapAddPopupWindow.CloseWindow();
            }
            else if(multiTapAddPopupWindow != null)
            {
                multiTapAddPopupWindow.CloseWindow();
            }
            else if (navDrawer != null)
            {
                navDrawer.CloseNavDrawer();
            }
            else
            {
                await UpdateNote();
            }
        }
    }
}
