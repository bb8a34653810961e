/*
 * Popup for creating or editing a single note on the shared note form, with the subtitle hidden.
 * The mode, the model and the add and update view models come from the constructor. Name and
 * description flow one way from the model into the fields, and the button copies the fields and
 * shim color back, saves, and closes.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Android.App;
using Android.OS;
using Android.Text;
using Android.Views;
using Android.Widget;
using MobileCore.Core.Services.Interfaces;
using MobileCore.Core.ViewModels;
using MobileCore.Droid.Converters;
using ReactiveUI;
using ScatterNote.Data.ReactiveModels;

namespace ScatterNote.Droid.Controls.Popups
{
    public class NotePopupWindow : BaseNotePopupWindow<NoteReactiveModel>, INotifyPropertyChanged, IViewFor<NoteReactiveModel>
    {
        NoteReactiveModel viewModel;

        protected override IAddViewModel<NoteReactiveModel> AddViewModel { get; set; }
        protected override IUpdateViewModel<NoteReactiveModel> UpdateViewModel { get; set; }

        bool CreateNote { get; set; }

        public NoteReactiveModel ViewModel
        {
            get => viewModel;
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
            set => ViewModel = (NoteReactiveModel)value;
        }

        public event PropertyChangedEventHandler PropertyChanged;
        void NotifyPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// The note is passed to the base as its IColorable, which seeds the color shim with the
        /// note's color.
        /// </summary>
        public NotePopupWindow(bool createNote, NoteReactiveModel viewModel, IAddViewModel<NoteReactiveModel> addViewModel, IUpdateViewModel<NoteReactiveModel> updateViewModel, Activity activity, IKeyboardHandler keyboardHandler)
            :base(viewModel,activity,keyboardHandler)
        {
            CreateNote = createNote;
            ViewModel = viewModel;
            AddViewModel = addViewModel;
            UpdateViewModel = updateViewModel;
            createnote_subtitle_label.Visibility = ViewStates.Gone;

            // One-way only: typing in the fields leaves the model unchanged until the button
            // handler copies the text across.
            this.OneWayBind(ViewModel, vm => vm.Name, v => v.createnote_title_edittext.Text);
            this.OneWayBind(ViewModel, vm => vm.Description, v => v.createnote_detail_textview.Text);

            // Called after AddViewModel and UpdateViewModel are set, because it branches on which
            // of them is null.
            SetupBusyHandler();

            createnote_create_button.Click += CreateNote_apply_button_Click;

            // createNote sets only the wording here; the click handler decides again which save to
            // run.
            if (CreateNote)
            {
                Title = "Add New Note";
                createnote_create_button.Text = "Create Note";
            }
            else
            {
                Title = "Edit Note";
                createnote_create_button.Text = "Apply Changes";
            }
        }

        /// <summary>
        /// The model changes only on button press. Name, description and shim color are written
        /// into it, then AddModel runs when creating and an add view model exists; otherwise
        /// UpdateModel runs when an update view model exists. The window closes only after the
        /// awaited call returns.
        /// </summary>
        async void CreateNote_apply_button_Click(object sender, EventArgs e)
        {
            ViewModel.Name = createnote_title_edittext.Text;
            ViewModel.Description = createnote_detail_textview.Text;
            ViewModel.Color = ColorShim.Color;

            if (CreateNote && AddViewModel != null)
            {
                await AddViewModel.AddModel(ViewModel);
            }
            else if (UpdateViewModel != null)
            {
                await UpdateViewModel.UpdateModel(ViewModel);
            }

            CloseWindow();
        }
    }
}
