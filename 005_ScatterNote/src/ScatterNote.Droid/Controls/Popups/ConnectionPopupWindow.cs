/*
 * Popup for creating or editing a connection between two notes, built on the shared note form. The
 * constructor stores the mode and the view models, binds name and description one way from the
 * model into the text fields, sets the title and button text by mode, and shows the two note names
 * as a subtitle. Text edits and the shim color reach the model only when the button is pressed.
 * The button handler then adds or updates the model and closes the popup.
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
    public class ConnectionPopupWindow : BaseNotePopupWindow<ConnectionReactiveModel>,INotifyPropertyChanged, IViewFor<ConnectionReactiveModel>
    {
        ConnectionReactiveModel viewModel;

        protected override IAddViewModel<ConnectionReactiveModel> AddViewModel { get; set; }
        protected override IUpdateViewModel<ConnectionReactiveModel> UpdateViewModel { get; set; }

        bool CreateConnection { get; set; }

        public ConnectionReactiveModel ViewModel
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
            set => ViewModel = (ConnectionReactiveModel)value;
        }

        public event PropertyChangedEventHandler PropertyChanged;
        void NotifyPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// The connection is passed to the base as its IColorable, so the color shim starts from
        /// the connection's current color.
        /// </summary>
        public ConnectionPopupWindow(bool createConnection, ConnectionReactiveModel viewModel, NoteReactiveModel note1, NoteReactiveModel note2, IAddViewModel<ConnectionReactiveModel> addViewModel, IUpdateViewModel<ConnectionReactiveModel> updateViewModel, Activity activity, IKeyboardHandler keyboardHandler)
           : base(viewModel, activity, keyboardHandler)
        {
            CreateConnection = createConnection;
            ViewModel = viewModel;
            AddViewModel = addViewModel;
            UpdateViewModel = updateViewModel;

            this.OneWayBind(ViewModel, vm => vm.Name, v => v.createnote_title_edittext.Text);
            this.OneWayBind(ViewModel, vm => vm.Description, v => v.createnote_detail_textview.Text);

            // Must come after the two assignments above, because SetupBusyHandler decides what to
            // watch from which of them is null.
            SetupBusyHandler();

            createnote_create_button.Click += CreateConnection_apply_button_Click;

            if (CreateConnection)
            {
                Title = "Add New Connection";
                createnote_create_button.Text = "Create Connection";
            }
            else
            {
                Title = "Edit Connection";
                createnote_create_button.Text = "Apply Changes";
            }

            // For notes named "Ideas" and "Tasks" this reads "Ideas <-> Tasks"; a null name is
            // joined as an empty string.
            var connectionName = note1.Name + " <-> " + note2.Name;
            createnote_subtitle_label.Text = connectionName;
            createnote_subtitle_label.Visibility = ViewStates.Visible;
        }

        /// <summary>
        /// Copies the form into the model first. It then adds when creating and an add view model
        /// exists, and otherwise updates if an update view model exists. Creating without an add
        /// view model therefore falls through to the update branch, and with neither model it only
        /// closes. The window closes only after the awaited save returns.
        /// </summary>
        async void CreateConnection_apply_button_Click(object sender, EventArgs e)
        {
            ViewModel.Name = createnote_title_edittext.Text;
            ViewModel.Description = createnote_detail_textview.Text;
            ViewModel.Color = ColorShim.Color;

            if (CreateConnection && AddViewModel != null)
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
