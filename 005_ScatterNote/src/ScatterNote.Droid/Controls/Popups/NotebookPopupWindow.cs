/*
 * Popup for creating or editing a notebook, built on the shared note popup and bound to a
 * NotebookReactiveModel. The constructor stores the add and update view models, hides the subtitle
 * and detail fields, shows the notebook name in the title field, and sets title and button text
 * for create or edit mode. On apply, the typed name and chosen color are copied back into the
 * model, which goes to the add or the update view model, and then the window closes. It implements
 * IViewFor itself, re-declaring ViewModel and PropertyChanged so bindings see this class's own
 * property.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Android.App;
using Android.Views;
using Android.Widget;
using MobileCore.Core.Converters;
using MobileCore.Core.Services.Interfaces;
using MobileCore.Core.ViewModels;
using ReactiveUI;
using ScatterNote.Data.ReactiveModels;

namespace ScatterNote.Droid.Controls.Popups
{
    public class NotebookPopupWindow : BaseNotePopupWindow<NotebookReactiveModel>, INotifyPropertyChanged, IViewFor<NotebookReactiveModel>
    {
        /// <summary>
        /// Hides the base event with new; NotifyPropertyChanged raises this one, so setting
        /// ViewModel notifies listeners of this class.
        /// </summary>
        public new event PropertyChangedEventHandler PropertyChanged;

        private void NotifyPropertyChanged([CallerMemberName] string propertyName = null) =>
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        
        /// <summary>
        /// Both start null and are filled by the constructor; a null value means that branch is
        /// skipped on apply.
        /// </summary>
        protected override IAddViewModel<NotebookReactiveModel> AddViewModel { get; set; } = null;

        protected override IUpdateViewModel<NotebookReactiveModel> UpdateViewModel { get; set; } = null;
        private bool CreateNotebook { get; set; }

        private NotebookReactiveModel viewModel;
        public new NotebookReactiveModel ViewModel
        {
            get => viewModel;
            // Raises PropertyChanged only when the new value differs, so assigning the same model
            // twice notifies once.
            set
            {
                if (viewModel != value)
                {
                    viewModel = value;
                    NotifyPropertyChanged();
                }
            }
        }
        
        /// <summary>
        /// The non-generic IViewFor path casts, so assigning a value of any other type throws
        /// InvalidCastException.
        /// </summary>
        object IViewFor.ViewModel { get => viewModel; set => ViewModel = (NotebookReactiveModel)value; }

        public NotebookPopupWindow(
            bool createNotebook,
            NotebookReactiveModel viewModel,
            IAddViewModel<NotebookReactiveModel> addViewModel,
            IUpdateViewModel<NotebookReactiveModel> updateViewModel,
            Activity activity,
            IKeyboardHandler keyboardHandler) : base(viewModel, activity, keyboardHandler)
        {
            AddViewModel = addViewModel;
            UpdateViewModel = updateViewModel;
            CreateNotebook = createNotebook;

            ViewModel = viewModel;
            
            // ---------- HIDE THINGS ---------- //
            createnote_subtitle_label.Visibility = ViewStates.Gone;
            
            // ---------- BINDINGS ---------- //
            this.OneWayBind(ViewModel, vm => vm.Name, v => v.createnote_title_edittext.Text);
            
            createnote_detail_textlayout.Visibility = ViewStates.Gone;
            
            SetupBusyHandler();
            
            // ---------- CLICK LISTENERS ---------- //
            createnote_create_button.Click += CreateNotebook_apply_button_Click;
            
            // ---------- TEXT ---------- //
            // Determine if this is a create or edit and set the text 
            if (createNotebook)
            {
                Title = "Add New Notebook";
                createnote_create_button.Text = "Create Notebook";
            }
            else
            {
                Title = "Edit Notebook";
                createnote_create_button.Text = "Apply Changes";
            }

            createnote_color_label.Text = "Background:   ";
        }

        /// <summary>
        /// An async void click handler: control returns to Android at the first await and the rest
        /// runs when the save finishes.
        /// </summary>
        private async void CreateNotebook_apply_button_Click(object sender, EventArgs e)
        {
            // The title binding is one-way, so the typed name must be read back from the edit text
            // here before saving.
            ViewModel.Name = createnote_title_edittext.Text;
            ViewModel.Color = ColorShim.Color;

            // Create mode with no AddViewModel falls through to the update branch; e.g.
            // CreateNotebook true, AddViewModel null and UpdateViewModel set calls UpdateModel. If
            // both are null, nothing is saved.
            if (CreateNotebook && AddViewModel != null)
            {
                await AddViewModel.AddModel(ViewModel);
            }
            else if (UpdateViewModel != null)
            {
                await UpdateViewModel.UpdateModel(ViewModel);
            }
            
            // Reached whichever branch ran, including none, so the window closes even when nothing
            // was saved.
            CloseWindow();
        }
    }
}
