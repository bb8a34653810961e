/*
 * Shows a notebook's notes and connections as moving note boids and connection lines on a flocking
 * board, and keeps that board in step with a NotebookViewModel. SetupDatabinding runs from
 * LoadContent or the ViewModel setter: it subscribes to the Notes and Connections collections,
 * binds the camera mode, background and clear colour, and then starts the view model. Collection
 * add and remove events create or drop NoteBoids and NoteConnections under the inherited _lock. In
 * the other direction, each Update copies the camera centre into the view model, and
 * PersistNoteLocations saves camera and note positions through it. Base-screen hooks pass
 * selection, quickview, navigation and connect/disconnect gestures on to the view model.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Reactive.Disposables;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using FlockBuddy;
using FlockBuddy.Interfaces;
using Microsoft.Xna.Framework;
using MobileCore.Core.Container;
using MobileCore.Core.Services.Interfaces;
using MobileCore.Data.Interfaces;
using ReactiveUI;
using ScatterNote.Board.Constants;
using ScatterNote.Core.ViewModels.Notebook;
using ScatterNote.Data.Interfaces;
using Vector2Extensions;
using Xamarin.Essentials;

namespace ScatterNote.Board
{
    public class BoardView : PridaVanScreen, INotifyPropertyChanged, IViewFor<NotebookViewModel>
    {
        /// <summary>
        /// Backing field; the constructor writes it directly, skipping the setter, so for the first
        /// model binding starts only in LoadContent.
        /// </summary>
        private NotebookViewModel viewModel;
        /// <summary>
        /// Holds the WhenAnyValue subscriptions; SetupDatabinding and UnloadContent clear it so
        /// rebinding never stacks duplicate subscriptions.
        /// </summary>
        private readonly CompositeDisposable bindings = new CompositeDisposable();
        /// <summary>
        /// Resolved from the container on every access rather than stored.
        /// </summary>
        protected ICacheService cacheService => DependencyContainer.Get<ICacheService>();
        protected override ISelectable SelectedItem => ViewModel.SelectedItem;


        #region Bindings
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// CallerMemberName fills in the caller's name, so the call from the ViewModel setter
        /// raises a change for "ViewModel".
        /// </summary>
        private void NotifyPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        public NotebookViewModel ViewModel
        {
            get => viewModel;
            // Acts only when the reference changes: it unhooks the old model's events so its
            // collections stop driving the board, then rebinds to the new one unless it is null.
            set
            {
                if (viewModel != value)
                {
                    if (viewModel != null)
                    {
                        viewModel.OnViewModelLoaded -= ViewModel_OnViewModelLoaded;
                        viewModel.Notes.CollectionChanged -= Notes_CollectionChanged;
                        viewModel.Connections.CollectionChanged -= Connections_CollectionChanged;
                    }
                    viewModel = value;
                    NotifyPropertyChanged();
                    //set bindings
                    if (ViewModel != null)
                    {
                        SetupDatabinding();
                    }
                }
            }
        }

        /// <summary>
        /// Explicit IViewFor member; assigning anything other than a NotebookViewModel throws
        /// InvalidCastException at the cast.
        /// </summary>
        object IViewFor.ViewModel
        {
            get => viewModel;
            set => ViewModel = (NotebookViewModel)value;
        }

        #endregion

        public BoardView(NotebookViewModel viewModel, List<FlockManager> flocks) : base(flocks)
        {
            this.viewModel = viewModel;
        }

        /// <summary>
        /// The notebook colour is read from the cache and then deleted so a later load does not
        /// pick up a stale value; binding happens after the base content is loaded.
        /// </summary>
        public override async Task LoadContent()
        {
            await base.LoadContent();
            var hex = cacheService.GetObject<string>("NotebookColorKey");
            ScreenManager.ClearColor = hex.ToColor();
            cacheService.Delete<string>("NotebookColorKey");
            SetupDatabinding();
        }

        /// <summary>
        /// Removing each handler before adding it keeps exactly one subscription even when both the
        /// setter and LoadContent run this; WhenAnyValue also emits the current values at once, so
        /// camera, background and colour are applied immediately.
        /// </summary>
        private async void SetupDatabinding()
        {
            bindings.Clear();
            ViewModel.Notes.CollectionChanged -= Notes_CollectionChanged;
            ViewModel.Notes.CollectionChanged += Notes_CollectionChanged;
            ViewModel.Connections.CollectionChanged -= Connections_CollectionChanged;
            ViewModel.Connections.CollectionChanged += Connections_CollectionChanged;

            this.WhenAnyValue(x => x.ViewModel.Notebook.ManualCamera)
                .Subscribe(x => UpdateCamera(x)).DisposeWith(bindings);

            this.WhenAnyValue(x => x.ViewModel.BrightBackground)
                .Subscribe(x => IsBrightBackground = x).DisposeWith(bindings);

            this.WhenAnyValue(x => x.ViewModel.Notebook.Color)
                .Subscribe(x => ScreenManager.ClearColor = x.ToColor()).DisposeWith(bindings);

            // The loaded handler is attached before Start is awaited so a load event raised during
            // Start is not missed.
            ViewModel.OnViewModelLoaded -= ViewModel_OnViewModelLoaded;
            ViewModel.OnViewModelLoaded += ViewModel_OnViewModelLoaded;
            await ViewModel.Start();
        }

        /// <summary>
        /// Copies the flock centre into the notebook and restores its saved camera, then calls
        /// AddToCamera.
        /// </summary>
        private void ViewModel_OnViewModelLoaded(object sender, EventArgs e)
        {
            UpdateNotebookPosition(ViewModel.Notebook);
            AddToCamera();
        }

        /// <summary>
        /// Detaches every subscription so the view model's collections no longer call into an
        /// unloaded screen.
        /// </summary>
        public override void UnloadContent()
        {
            base.UnloadContent();

            bindings.Clear();
            ViewModel.OnViewModelLoaded -= ViewModel_OnViewModelLoaded;
            ViewModel.Notes.CollectionChanged -= Notes_CollectionChanged;
            ViewModel.Connections.CollectionChanged -= Connections_CollectionChanged;
        }

        public override void Update(GameTime gameTime, bool otherWindowHasFocus, bool covered)
        {
            base.Update(gameTime, otherWindowHasFocus, covered);
            // Runs every frame, so the view model always holds the latest camera centre.
            ViewModel.CameraPosition = Camera.Center;
        }

        private void Connections_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Only Add and Remove are handled; Replace, Move and Reset actions leave the existing
            // connection objects untouched.
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    foreach (var item in e.NewItems)
                    {
                        AddConnection(item as Data.ReactiveModels.ConnectionReactiveModel);
                    }
                    break;
                case NotifyCollectionChangedAction.Remove:
                    foreach (var item in e.OldItems)
                    {
                        RemoveConnection(item as Data.ReactiveModels.ConnectionReactiveModel);
                    }
                    break;
                default:
                    break;
            }
        }

        private void Notes_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Same rule as for connections: only Add and Remove change the board.
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    foreach (var item in e.NewItems)
                    {
                        AddNote(item as Data.ReactiveModels.NoteReactiveModel);
                    }
                    break;
                case NotifyCollectionChangedAction.Remove:
                    foreach (var item in e.OldItems)
                    {
                        RemoveNote(item as Data.ReactiveModels.NoteReactiveModel);
                    }
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// An archived note is removed instead of added, so an archived item that turns up again
        /// clears any boid it still has. If the lock cannot be taken within 2000 ms, the note is
        /// dropped without a retry.
        /// </summary>
        private void AddNote(Data.ReactiveModels.NoteReactiveModel note)
        {
            if (note.Archived == false)
            {
                if (Monitor.TryEnter(_lock, 2000))
                {
                    // The boid starts at the note's saved X/Y with a heading of UnitY and is then
                    // linked to its note and fonts.
                    var boid = FlockManager.AddBoid(new Vector2(note.X, note.Y), Vector2.UnitY);
                    var noteBoid = boid as NoteBoid;
                    noteBoid.ViewModel = note;
                    noteBoid.Font = CardTitleFont;
                    noteBoid.SequenceFont = SequenceFont;
                    Monitor.Exit(_lock);
                }
            }
            else
            {
                RemoveNote(note);
            }
        }

        /// <summary>
        /// Matches on note Id and does nothing if no boid has it; Cast requires every boid in the
        /// flock to be a NoteBoid.
        /// </summary>
        private void RemoveNote(Data.ReactiveModels.NoteReactiveModel note)
        {
            if (Monitor.TryEnter(_lock, 2000))
            {
                var noteBoids = FlockManager.Flock.Boids.Cast<NoteBoid>();
                var toRemove = noteBoids.FirstOrDefault(x => x.ViewModel.Id == note.Id);
                if (toRemove != null)
                {
                    FlockManager.Flock.RemoveBoid(toRemove);
                }
                Monitor.Exit(_lock);
            }
        }

        /// <summary>
        /// Both endpoint boids must already be on the board and must be different boids; otherwise
        /// the connection is dropped, not queued. An archived connection is removed instead.
        /// </summary>
        private void AddConnection(Data.ReactiveModels.ConnectionReactiveModel connection)
        {
            if (connection.Archived == false)
            {
                if (Monitor.TryEnter(_lock, 2000))
                {
                    var boid1 = FlockManager.FindNoteBoid(connection.Note1Id);
                    var boid2 = FlockManager.FindNoteBoid(connection.Note2Id);

                    if (boid1 != boid2 && boid1 != null && boid2 != null)
                    {
                        var noteConnection = new NoteConnection(connection, boid1, boid2);
                        noteConnection.Font = ConnectionTitleFont;
                        // Connections and ConnectionCellSpace are always updated together;
                        // RemoveConnection removes from both in the same way.
                        Connections.Add(noteConnection);
                        ConnectionCellSpace.Add(noteConnection);
                    }
                    Monitor.Exit(_lock);
                }
            }
            else
            {
                RemoveConnection(connection);
            }
        }

        private void RemoveConnection(Data.ReactiveModels.ConnectionReactiveModel connection)
        {
            if (Monitor.TryEnter(_lock, 2000))
            {
                var toRemove = Connections.FirstOrDefault(x => x.ViewModel.Id == connection?.Id);
                if (toRemove != null)
                {
                    // The connection's own Remove runs before it leaves both collections.
                    toRemove.Remove();
                    Connections.Remove(toRemove);
                    ConnectionCellSpace.Remove(toRemove);
                }
                Monitor.Exit(_lock);
            }
        }

        #region Boid Events
        /// <summary>
        /// Hooks called by the base screen, forwarded to the view model.
        /// </summary>
        protected override void SetSelectedItem(IBoardItem selectedItem)
        {
            ViewModel.SetSelectedItem(selectedItem);
        }

        protected override ISelectable GetSelectedItem()
        {
            return ViewModel.SelectedItem;
        }

        protected override void HideQuickview()
        {
            ViewModel.ShouldDisplayQuickview = false;
        }

        /// <summary>
        /// After this, the ManualCamera binding fires UpdateCamera(true), which leaves the camera
        /// as it is.
        /// </summary>
        protected override void SetManualCamera()
        {
            if (ViewModel.Notebook != null)
            {
                ViewModel.Notebook.ManualCamera = true;
            }
        }

        /// <summary>
        /// Acts only when switching back to automatic, turning off both manual offset and scale;
        /// the null check covers emissions that arrive before a camera is present.
        /// </summary>
        protected void UpdateCamera(bool manualCamera)
        {
            if (manualCamera == false && Camera != null)
            {
                Camera.UseManualOffset = false;
                Camera.UseManualScale = false;
            }
        }

        /// <summary>
        /// Stores the flock centre in the notebook, then either gives the camera back to automatic
        /// mode or restores the saved offset (notebook X, Y) and scale.
        /// </summary>
        protected void UpdateNotebookPosition(Data.ReactiveModels.NotebookReactiveModel notebook)
        {
            if (notebook == null)
            {
                return;
            }

            var flockManager = FlockManager;
            notebook.CenterX = flockManager.Center.X;
            notebook.CenterY = flockManager.Center.Y;

            if (notebook.ManualCamera == false)
            {
                Camera.UseManualOffset = false;
                Camera.UseManualScale = false;
            }
            else
            {
                Camera.ManualOffset = new Vector2(notebook.X, notebook.Y);
                Camera.ManualScale = notebook.Scale;
            }
        }

        /// <summary>
        /// The manual-camera flag saved is true if either manual scale or manual offset is on. Note
        /// positions are then saved one at a time, each awaited in turn.
        /// </summary>
        public async Task PersistNoteLocations()
        {
            await ViewModel.UpdateNotebookPosition(Camera.ManualOffset.X, Camera.ManualOffset.Y, Camera.ManualScale, (Camera.UseManualScale || Camera.UseManualOffset));

            foreach (var boid in FlockManager.NoteBoids())
            {
                await ViewModel.UpdateNotePosition(boid.ViewModel, boid.Position.X, boid.Position.Y);
            }
        }

        protected override void NavigateToSelectedItem()
        {
            ViewModel.NavigateToSelectedItem();
        }

        /// <summary>
        /// Gesture override, separate from the private model-based AddConnection: the board line
        /// appears only when the view model's Connections collection reports the addition. In
        /// Normal state each boid is pushed away from the other, e.g. first at (10,0) and second at
        /// (0,0) get (10,0) and (-10,0), and the device vibrates for 0.2 s.
        /// </summary>
        protected override void AddConnection(NoteBoid first, NoteBoid second)
        {
            ViewModel.CreateConnection(first.ViewModel, second.ViewModel);
            if (ViewModel.CurrentState == NotebookState.Normal)
            {
                first.Flick(first.Position - second.Position, GlobalConstants.ConnectionFlick);
                second.Flick(second.Position - first.Position, GlobalConstants.ConnectionFlick);
                var duration = TimeSpan.FromSeconds(.2);
                Vibration.Vibrate(duration);
            }
        }

        /// <summary>
        /// Pushes the two boids apart without any state check, then asks the view model to remove
        /// the connection; the line itself leaves the board when Connections raises Remove.
        /// </summary>
        protected override void RemoveConnection(NoteConnection connection)
        {
            var boid1 = connection.Note1;
            var boid2 = connection.Note2;
            boid1.Flick(boid1.Position - boid2.Position, GlobalConstants.DisconnectFlick);
            boid2.Flick(boid2.Position - boid1.Position, GlobalConstants.DisconnectFlick);
            ViewModel.RemoveConnection(connection.ViewModel);
            var duration = TimeSpan.FromSeconds(.3);
            Vibration.Vibrate(duration);
        }
        #endregion
    }
}
