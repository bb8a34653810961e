/*
 * Lists notebooks in a recycler view. The view model's Notebooks collection feeds it through
 * change events rather than bindings, and ViewModel.Start runs on every resume. Adapter events
 * toggle a favourite and persist it, open an edit popup or navigate into a notebook. The floating
 * button opens a creation popup when the view model allows another notebook. The toolbar's left
 * button toggles a drawer menu that is built on demand, and each entry closes the drawer before
 * navigating to intro, help or account settings. IsBusy drives the toolbar spinner.
 */
using System;
using System.Collections.Specialized;

using Android.App;
using Android.Graphics;
using Android.OS;
using Android.Views;
using Android.Widget;

using AndroidX.Core.Content;
using AndroidX.Fragment.App;

using Google.Android.Material.FloatingActionButton;

using MobileCore.Core.Alerts;
using MobileCore.Core.Container;
using MobileCore.Core.Services.Interfaces;
using MobileCore.Droid.Activities;
using MobileCore.Droid.Controls;
using MobileCore.Droid.Controls.NavigationDrawer;
using MobileCore.Droid.Controls.Popups;
using MobileCore.Droid.Controls.RecyclerViews;
using MobileCore.Droid.Extensions;

using ReactiveUI;

using ScatterNote.Core.ViewModels;
using ScatterNote.Data.ReactiveModels;
using ScatterNote.Droid.Controls.Popups;
using ScatterNote.Droid.Controls.RecyclerViews.Notebooks;

namespace ScatterNote.Droid.Activities
{
    [Activity(Label = "@string/app_name", Theme = "@style/AppTheme")]
    public class NotebooksActivity : BaseActivity<NotebooksViewModel>
    {
        /// <summary>
        /// Holds the list view and its adapter. The adapter is what Notebooks_CollectionChanged
        /// adds to and removes from.
        /// </summary>
        private RecyclerViewManager<NotebooksAdapter> notebooks;
        private View    notebooks_list_view;
        private FloatingActionButton notebooks_create_fab;

        /// <summary>
        /// Resolved from the container on every read rather than stored.
        /// </summary>
        private ICacheService cache => DependencyContainer.Get<ICacheService>();

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.NotebooksLayout);

            Toolbar = FindViewById<MCToolbar>(Resource.Id.mctoolbar_notebooks);
            Toolbar.LeftButton.Click += LeftButton_Click;

            notebooks_create_fab = FindViewById<FloatingActionButton>(Resource.Id.notebooks_create_fab);
            notebooks_create_fab.Click += FabOnClick;

            notebooks_list_view = FindViewById(Resource.Id.notebooks_list_layout);

            // SetupView attaches the list to its layout before SetupAdapter. The adapter events
            // are hooked only after both calls.
            notebooks = new RecyclerViewManager<NotebooksAdapter>();
            notebooks.SetupView(this, notebooks_list_view as ViewGroup, true);
            notebooks.SetupAdapter(this);
            notebooks.Adapter.ItemClicked += Adapter_ItemClicked;
            notebooks.Adapter.EditClicked += Adapter_EditClicked;
            notebooks.Adapter.FavoriteClicked += Adapter_FavoriteClicked;

            // Removing before adding prevents this activity's handler from being attached twice to
            // the same collection.
            ViewModel.Notebooks.CollectionChanged -= Notebooks_CollectionChanged;
            ViewModel.Notebooks.CollectionChanged += Notebooks_CollectionChanged;

            this.OneWayBind(ViewModel, vm => vm.IsBusy, v => v.Toolbar.Spinning);
        }

        /// <summary>
        /// Start is awaited on every resume, not just after creation, so returning from another
        /// screen runs it again.
        /// </summary>
        protected override async void OnResume()
        {
            base.OnResume();
            await ViewModel.Start();
        }

        /// <summary>
        /// Closes only the first open overlay: single-tap popup, multi-tap popup, then drawer. When
        /// none is open nothing happens, because the base handler is never called, so back does not
        /// leave this screen.
        /// </summary>
        public override void OnBackPressed()
        {
            var singleTapAddPopupWindow = FindViewById<BasePopupWindow>(Resource.Id.notes_single_tap_add_popup);
            var multiTapAddPopupWindow = FindViewById<BasePopupWindow>(Resource.Id.note_multi_tap_add_popup);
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
        }

        private void LeftButton_Click(object sender, EventArgs e)
        {
            // Whether the drawer is open is judged by finding its view ID, the same scheme
            // NoteActivity uses.
            var nav = FindViewById<NavDrawer>(Resource.Id.notebooks_nav_drawer);

            if (nav == null)
            {
                var parent = FindViewById(Resource.Id.notebooks_list_layout);
                var navdrawer = new NavDrawer(true, Resource.Layout.NavDrawer_NotebooksMenu, parent, this.BaseContext, new Color(ContextCompat.GetColor(this, Resource.Color.mc_dimmed)));
                navdrawer.Id = Resource.Id.notebooks_nav_drawer;

                //seemingly required to get the popup to draw over the floating action button, which has huge elevation
                navdrawer.TranslationZ = 90;

                var notebooksnavdrawer_intro = navdrawer.FindViewById(Resource.Id.notebooksnavdrawer_intro);
                notebooksnavdrawer_intro.Click += Notebooksnavdrawer_intro_Click;

                var notebooksnavdrawer_help = navdrawer.FindViewById(Resource.Id.notebooksnavdrawer_help);
                notebooksnavdrawer_help.Click += Notebooksnavdrawer_help_Click;

                var accountsettings = navdrawer.FindViewById(Resource.Id.notebooksnavdrawer_accountsettings);
                accountsettings.Click += AccountSettings_Click;

                var parentView = parent as ViewGroup;
                parentView.AddView(navdrawer, new ViewGroup.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent));
            }
            else
            {
                nav.CloseNavDrawer();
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

        private void Notebooksnavdrawer_intro_Click(object sender, EventArgs e)
        {
            var nav = FindViewById<NavDrawer>(Resource.Id.notebooks_nav_drawer);
            if (nav != null)
            {
                nav.CloseNavDrawer();
            }

            ViewModel.Navigate("Intro");
        }

        private void Notebooksnavdrawer_help_Click(object sender, EventArgs e)
        {
            var nav = FindViewById<NavDrawer>(Resource.Id.notebooks_nav_drawer);
            if (nav != null)
            {
                nav.CloseNavDrawer();
            }

            ViewModel.Navigate("NotebooksHelp");
        }

        /// <summary>
        /// The flag is flipped on the model first, so UpdateModel receives the new favourite state.
        /// Tapping twice flips it back and saves again.
        /// </summary>
        private async void Adapter_FavoriteClicked(object sender, NotebookReactiveModel e)
        {
            e.ToggleFavorite();
            await ViewModel.UpdateModel(e);
        }

        private void Adapter_EditClicked(object sender, NotebookReactiveModel e)
        {
            // The first argument is false here and true in FabOnClick, which creates a new
            // notebook. The popup is constructed but not stored.
            var popup = new NotebookPopupWindow(false, e, ViewModel, ViewModel, this, this);
        }

        private void Adapter_ItemClicked(object sender, NotebookReactiveModel e)
        {
            ViewModel.NavigateToNotebook(e);
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
        }

        /// <summary>
        /// Keeps the adapter in step with the collection incrementally. On Add, unarchived
        /// notebooks are wrapped and appended in one AddData call, while archived ones are removed
        /// from the adapter instead. For example, adding A (active) and B (archived) appends only A
        /// and drops any B already listed. On Remove, each old item is removed. Replace, Move and
        /// Reset are not handled and leave the list unchanged.
        /// </summary>
        private void Notebooks_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    var newList = new System.Collections.Generic.List<NotebookDelegate.NotebookItem>();

                    foreach (var model in e.NewItems)
                    {
                        var notebook = model as NotebookReactiveModel;

                        if (!notebook.Archived)
                        {
                            newList.Add(new NotebookDelegate.NotebookItem(notebook));
                        }
                        else
                        {
                            notebooks.Adapter.RemoveNotebook(notebook);
                        }
                    }

                    // Called even when every new item was archived, in which case the list passed
                    // is empty.
                    notebooks.Adapter.AddData(newList);
                    break;

                case NotifyCollectionChangedAction.Remove:

                    foreach (var notebook in e.OldItems)
                    {
                        notebooks.Adapter.RemoveNotebook(notebook as NotebookReactiveModel);
                    }

                    break;
            }
        }

        /// <summary>
        /// No popup opens when CanCreateNotebook returns false. Any message to the user has to come
        /// from the view model.
        /// </summary>
        private void FabOnClick(object sender, EventArgs eventArgs)
        {
            if(ViewModel.CanCreateNotebook())
            {
                var popup = new NotebookPopupWindow(true, new NotebookReactiveModel(), ViewModel, ViewModel, this, this);
            }
        }
    }
}
