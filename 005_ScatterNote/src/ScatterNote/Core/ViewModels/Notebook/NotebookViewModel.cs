/*
 * Drives a notebook board screen: it loads a notebook, its notes and its connections from the data
 * store, keeps them in bindable collections, and handles highlighting and persistence for taps,
 * edits and removals. Each load subscribes to a data-store observable, calls the matching fetch,
 * then disposes the subscription, so the handlers (OnNotebook, OnNotes, OnConnections and the
 * single-item variants) see only what arrives during that fetch. Loading the notebook in turn
 * loads its notes, then its connections. A NotebookStateMachine runs a multi-step mode in which
 * the user taps connected notes in order, building NoteSequence. On reaching Calculate, that
 * sequence is passed to the "TextGenerator" screen. Read-only flags such as ShowQuickView and
 * TypewriterAvailable are derived from other properties through ReactiveUI.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reactive.Linq;
using System.Threading.Tasks;
using MobileCore.Core.Alerts;
using MobileCore.Core.Container;
using MobileCore.Core.Extensions;
using MobileCore.Core.Helpers;
using MobileCore.Core.ViewModels;
using MobileCore.Core.Routing;
using MobileCore.Core.Services.Interfaces;
using MobileCore.Data;
using MobileCore.Data.Interfaces;
using Microsoft.Xna.Framework;
using ReactiveUI;
using RandomExtensions;
using StateMachineBuddy;
using ScatterNote.Data.DataStores;
using ScatterNote.Data.Interfaces;
using ScatterNote.Data.ReactiveModels;
using ScatterNote.Core.Routing.Parameters;

namespace ScatterNote.Core.ViewModels.Notebook
{
    public class NotebookViewModel : BaseViewModel,
                                     IUpdateViewModel<NotebookReactiveModel>,
                                     IAddViewModel<NoteReactiveModel>,
                                     IAddViewModel<ConnectionReactiveModel>
    {
        #region Members

        /// <summary>
        /// Bound collection of the board's notes; it is changed by the loading handlers, by
        /// AddModel and by archiving, and NumNotes is reset to its count after each change.
        /// </summary>
        public ObservableCollection<NoteReactiveModel> Notes { get; private set; } = new ObservableCollection<NoteReactiveModel>();
        /// <summary>
        /// Bound collection of connections between notes; each connection names its two ends
        /// through Note1Id and Note2Id, which are matched against Notes by Id.
        /// </summary>
        public ObservableCollection<ConnectionReactiveModel> Connections { get; private set; } = new ObservableCollection<ConnectionReactiveModel>();

        /// <summary>
        /// Used only by AddModel(NoteReactiveModel) to scatter new notes up to about one unit
        /// around the camera, so several new notes do not land exactly on top of each other.
        /// </summary>
        private Random rand = new Random();

        /// <summary>
        /// This instance is replaced in the constructor before StateChangedEvent is hooked, so the
        /// handler is attached only to the second machine.
        /// </summary>
        private NotebookStateMachine StateMachine { get; set; } = new NotebookStateMachine();

        /// <summary>
        /// Notes the user may tap next in the selection states. Entering SelectFirst fills it with
        /// every note that has a connection, and each accepted tap replaces it with that note's
        /// neighbours. Reset empties it.
        /// </summary>
        private List<NoteReactiveModel> TappableNotes { get; set; } = new List<NoteReactiveModel>();
        /// <summary>
        /// Ordered pairs of notes and the connection between them, built tap by tap. At Calculate
        /// it is copied into the text generator parameters, and at Reset it is cleared.
        /// </summary>
        private List<NoteSequenceItem> NoteSequence { get; set; } = new List<NoteSequenceItem>();

        private NotebookReactiveModel notebook;
        private int numNotes;
        private int numConnections;
        private IBoardItem selectedItem;
        private bool shouldDisplayQuickview;
        /// <summary>
        /// Backing helpers for the four read-only flags below, wired up in the constructor with
        /// WhenAnyValue and ToProperty.
        /// </summary>
        private readonly ObservableAsPropertyHelper<bool> showQuickView;
        private readonly ObservableAsPropertyHelper<bool> brightBackground;
        private readonly ObservableAsPropertyHelper<bool> showScatterNotePopup;
        private readonly ObservableAsPropertyHelper<bool> typewriterAvailable;
        private NotebookState currentState;

        #endregion

        #region Properties

        /// <summary>
        /// Both services are looked up in the container on every access rather than being cached.
        /// </summary>
        private IDataStore dataStore => DependencyContainer.Get<IDataStore>();
        private IMainThreadService mainThread => DependencyContainer.Get<IMainThreadService>();

        public NotebookReactiveModel Notebook
        {
            private set => SetProperty(ref notebook, value);
            get => notebook;
        }

        public int NumNotes
        {
            set => SetProperty(ref numNotes, value);
            get => numNotes;
        }

        public int NumConnections
        {
            set => SetProperty(ref numConnections, value);
            get => numConnections;
        }

        /// <summary>
        /// Setting this property also repaints the Selection of every note and connection, so
        /// assigning the same item again re-applies the highlighting.
        /// </summary>
        public IBoardItem SelectedItem
        {
            set
            {
                // Null clears every item currently marked Primary or Secondary. Items marked
                // Unselectable keep that state.
                if (value == null) // deselect all
                {
                    var currentlySelectedItems = FindSelectedItems();
                    foreach (var item in currentlySelectedItems)
                    {
                        item.Selection = SelectionState.Unselected;
                    }
                }
                else
                {
                    var currentlySelectedItems = FindSelectedItems();
                    // For a note this holds its connections and the notes at their other ends; for
                    // a connection it holds its two notes. It can contain null where a referenced
                    // note is not in Notes.
                    var connectedItems = FindConnectedItems(value);

                    // deselect unconnected items
                    foreach (var item in currentlySelectedItems)
                    {
                        // Membership test by reference: an item stays selected only when it is the
                        // new value or one of its neighbours.
                        if (connectedItems.FirstOrDefault(x => x == item) == null &&
                            value != item)
                        {
                            item.Selection = SelectionState.Unselected;
                        }
                    }

                    // display selected items connections and notes
                    foreach (var item in connectedItems)
                    {
                        // Skips the null entries that FindConnectedItems adds for note Ids with no
                        // matching note.
                        if (item != null)
                        {
                            // In Normal the neighbours are shown as Secondary. In the selection
                            // states they are cleared instead, and SetSelectedItem then highlights
                            // the relevant connections itself.
                            item.Selection = CurrentState == NotebookState.Normal ? SelectionState.Secondary : SelectionState.Unselected;
                        }
                    }

                    // selected item and connections get highlighted
                    value.Selection = CurrentState == NotebookState.Normal ? SelectionState.Primary : SelectionState.Secondary;

                    // Only Normal turns the quick view on; ShowQuickView also requires Normal, so
                    // the flag has no visible effect in other states.
                    if (CurrentState == NotebookState.Normal)
                    {
                        ShouldDisplayQuickview = true;
                    }
                }

                // The field is stored after the highlighting is applied, so subscribers to
                // SelectedItem see the Selection states already updated.
                SetProperty(ref selectedItem, value);
            }
            get => selectedItem;
        }

        public bool ShouldDisplayQuickview
        {
            set => SetProperty(ref shouldDisplayQuickview, value);
            get => shouldDisplayQuickview;
        }

        public bool ShowQuickView => showQuickView.Value;
        public bool BrightBackground => brightBackground.Value;
        public bool ShowScatterNotePopup => showScatterNotePopup.Value;
        public bool TypewriterAvailable => typewriterAvailable.Value;

        public Vector2 CameraPosition { private get; set; }

        public Action<ConnectionReactiveModel, NoteReactiveModel, NoteReactiveModel> CreateConnectionPopup { get; set; }

        public NotebookState CurrentState
        {
            private set => SetProperty(ref currentState, value);
            get => currentState;
        }
        #endregion

        #region Constructor

        /// <summary>
        /// Sets the currentState field directly, without SetProperty, so the first value matches
        /// the machine before any WhenAnyValue subscription is created.
        /// </summary>
        public NotebookViewModel() : base()
        {
            StateMachine = new NotebookStateMachine();
            currentState = (NotebookState)StateMachine.CurrentState;
            StateMachine.StateChangedEvent += StateMachine_StateChangedEvent;

            // WhenAnyValue on the chain Notebook.Color emits nothing while Notebook is null, so
            // BrightBackground stays at its default until a notebook loads.
            brightBackground = this.WhenAnyValue(x => x.Notebook.Color)
                                   .Select(x => x.IsBright())
                                   .ToProperty(this, x => x.BrightBackground);

            // The popup appears in the four Select states; for example, it shows in SelectThird
            // and stays hidden in Calculate or Reset.
            showScatterNotePopup = this.WhenAnyValue(x => x.CurrentState)
                                       .Select(currentState => IsPopupState(currentState))
                                       .ToProperty(this, x => x.ShowScatterNotePopup);

            // For example, with a note selected and the flag set, switching to SelectFirst turns
            // the quick view off without clearing the selection.
            showQuickView = this.WhenAnyValue(x => x.SelectedItem,
                                              x => x.CurrentState,
                                              x => x.ShouldDisplayQuickview,
                                              (selectedItem, currentState, shouldDisplayQuickview) => selectedItem != null &&
                                                                                                      currentState == NotebookState.Normal &&
                                                                                                      shouldDisplayQuickview)
                                    .ToProperty(this, x => x.ShowQuickView);

            // For example, 3 notes with 0 connections give false, and 2 notes with 1 connection
            // give true. Only totals are compared.
            typewriterAvailable = this.WhenAnyValue(x => x.NumNotes,
                                                    x => x.NumConnections,
                                                    (numNotes, numConnections) => numNotes >= 2 && numConnections >= 1)
                                      .ToProperty(this, x => x.TypewriterAvailable);
        }

        private bool IsPopupState(NotebookState state)
        {
            switch (state)
            {
                case NotebookState.SelectFirst:
                case NotebookState.SelectSecond:
                case NotebookState.SelectThird:
                case NotebookState.SelectFourth:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Runs when the machine enters a new state. CurrentState is a separate copy that changes
        /// only when it is assigned, so each branch that sends a further message reads the
        /// machine's state back afterwards.
        /// </summary>
        private void StateMachine_StateChangedEvent(object sender, StateChangeEventArgs e)
        {
            int newState = e.NewState;
            switch ((NotebookState)newState)
            {
                case NotebookState.SelectFirst:
                    // Clears any Normal-mode highlighting first, so the only marks left are the
                    // Unselectable ones set below.
                    SelectedItem = null;
                    // highlight all connected notes
                    var connectedNotes = FindNotesWithConnections();
                    // Appended, not replaced. The list relies on Reset having emptied it before
                    // the mode starts again.
                    TappableNotes.AddRange(connectedNotes);
                    // make all unconnected notes un-tappable
                    var unconnectedNotes = FindUnconnectedNotes(connectedNotes);
                    foreach (var note in unconnectedNotes) note.Selection = SelectionState.Unselectable;
                    break;
                case NotebookState.SelectSecond:
                    break;
                case NotebookState.SelectThird:
                    break;
                case NotebookState.Calculate:
                    // Copied into a new list because Reset later clears NoteSequence, while the
                    // parameters must keep the chosen sequence.
                    var generatorSequence = new List<NoteSequenceItem>();
                    generatorSequence.AddRange(NoteSequence);
                    var parameters = new TextGeneratorParameters(Notebook.Id, generatorSequence);
                    // Advances the machine past Calculate before navigating, and syncs
                    // CurrentState, so the board is not left in the calculating state when the
                    // user returns.
                    StateMachine.SendStateMessage((int)NotebookMessage.Done);
                    CurrentState = (NotebookState)StateMachine.CurrentState;
                    router.NavigateTo("TextGenerator", ScreenPresentationHandler, parameters);
                    break;
                case NotebookState.Reset:
                    // start state machine over
                    SelectedItem = null;
                    // Undoes everything the selection mode marked: highlights, Unselectable flags
                    // and the sequence numbers shown on notes.
                    foreach (var note in Notes)
                    {
                        note.Selection = SelectionState.Unselected;
                        note.SequenceNumber = null;
                    }

                    foreach (var connection in Connections)
                    {
                        connection.Selection = SelectionState.Unselected;
                    }

                    NoteSequence.Clear();
                    TappableNotes.Clear();

                    StateMachine.SendStateMessage((int)NotebookMessage.Done);
                    CurrentState = (NotebookState)StateMachine.CurrentState;
                    break;
                case NotebookState.Normal:
                default:
                    break;
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// End() runs after both catch blocks, so it is reached whether loading succeeds, is
        /// cancelled or fails.
        /// </summary>
        public override async Task Start()
        {
            try
            {
                using (new Busy(this, "NotebookViewModel.Start"))
                {
                    await GetNotebook();
                    await base.Start();
                }
            }
            catch (TaskCanceledException)
            {
                // do nothing, we just left the screen
            }
            catch (Exception ex)
            {
                errorService.ReportError(ex);
            }

            End();
        }

        public override async Task Resume()
        {
            await base.Resume();
            // Runs only after the base resume has finished.
            await CheckForSubscription();
        }

        /// <summary>
        /// The subscription is made before the fetch so that the result emitted during GetNotebook
        /// reaches OnNotebook. It is disposed in finally, so later emissions are ignored. The
        /// notebook Id comes from the cache under "NotebookIdKey".
        /// </summary>
        private async Task GetNotebook()
        {
            IDisposable onNotebook = null;
            try
            {
                onNotebook = dataStore.WhenGetNotebook.Subscribe(OnNotebook);
                using (new Busy(this, "NotebookViewModel.GetNotebook"))
                {
                    await dataStore.GetNotebook(cacheService.GetObject<string>("NotebookIdKey"));
                }
            }
            catch (TaskCanceledException)
            {
                // do nothing, we just left the screen
            }
            catch (Exception ex)
            {
                errorService.ReportError(ex);
            }
            finally
            {
                onNotebook.Dispose();
            }
        }

        /// <summary>
        /// Because this is async void, the observable's OnNext returns at the first await, so
        /// GetNotebook can finish before notes and connections are loaded. Notes load before
        /// connections, and each load handles its own errors.
        /// </summary>
        private async void OnNotebook(INotebook notebook)
        {
            Notebook = new NotebookReactiveModel(notebook);
            await GetNotes(notebook.Id);
            await GetConnections(notebook.Id);
        }

        public async Task UpdateNotebookPosition(float x, float y, float scale, bool manualCamera)
        {
            // Returns without effect until a notebook has been loaded.
            if (Notebook == null) return;
            Notebook.X = x;
            Notebook.Y = y;
            Notebook.Scale = scale;
            Notebook.ManualCamera = manualCamera;
            // Saves through UpdateModel, which adds busy tracking and error reporting, and
            // UpdateNotebook stamps Updated with the local time.
            await UpdateModel(Notebook);
        }

        public async Task UpdateModel(NotebookReactiveModel notebook)
        {
            try
            {
                using (new Busy(this, "NotebookViewModel.UpdateNotebook"))
                {
                    await UpdateNotebook(notebook);
                }
            }
            catch (TaskCanceledException)
            {
                // do nothing, we just left the screen
            }
            catch (Exception ex)
            {
                errorService.ReportError(ex);
            }
        }

        /// <summary>
        /// Archived is set on the passed model before saving. ExitScreen runs after the catch
        /// blocks, so the screen closes even when the save fails.
        /// </summary>
        public async Task ArchiveNotebook(NotebookReactiveModel notebook)
        {
            try
            {
                using (new Busy(this, "NotebookViewModel.ArchiveNotebook"))
                {
                    notebook.Archived = true;
                    await UpdateNotebook(notebook);
                }
            }
            catch (TaskCanceledException)
            {
                // do nothing, we just left the screen
            }
            catch (Exception ex)
            {
                errorService.ReportError(ex);
            }

            ExitScreen();
        }

        /// <summary>
        /// Has no busy tracking or error handling of its own, so exceptions from the store reach
        /// the caller, as they do in UpdateModel and ArchiveNotebook.
        /// </summary>
        public Task UpdateNotebook(NotebookReactiveModel notebook)
        {
            notebook.Updated = DateTime.Now;
            return dataStore.UpdateNotebook(notebook);
        }

        /// <summary>
        /// Routes a tap by the machine's current state. In Normal it simply selects the item. In
        /// SelectFirst to SelectThird, only notes in TappableNotes are accepted, and taps on
        /// connections or other notes are ignored.
        /// </summary>
        public void SetSelectedItem(IBoardItem selectableItem)
        {
            switch ((NotebookState)StateMachine.CurrentState)
            {
                case NotebookState.Normal:
                    SelectedItem = selectableItem;
                    break;
                case NotebookState.SelectFirst:
                case NotebookState.SelectSecond:
                case NotebookState.SelectThird:
                    if (selectableItem is NoteReactiveModel note && TappableNotes.Exists(x => x.Id == note.Id))
                    {
                        // Must run before SelectedItem changes, because AddNoteToSequence reads
                        // the previous SelectedItem as the first note of the new pair.
                        AddNoteToSequence(note);
                        SelectedItem = note;

                        // Example with connections A-B and B-C: tapping A makes B the only
                        // tappable note. C becomes Unselectable, A-B is shown as Secondary and B-C
                        // becomes Unselectable.
                        var newTappableNotes = FindConnectedNotes(note);
                        TappableNotes.Clear();
                        TappableNotes.AddRange(newTappableNotes);

                        // Every note outside the new tappable set is marked Unselectable,
                        // including notes tapped earlier, except the note just tapped.
                        var unconnectedNotes = FindUnconnectedNotes(TappableNotes);
                        foreach (var unconnectedNote in unconnectedNotes)
                        {
                            if (unconnectedNote.Id != note.Id)
                            {
                                unconnectedNote.Selection = SelectionState.Unselectable;
                            }
                        }

                        var connected = new List<ConnectionReactiveModel>();
                        var unconnected = new List<ConnectionReactiveModel>();
                        FindConnections(note, connected, unconnected);
                        foreach (var connection in unconnected)
                        {
                            connection.Selection = SelectionState.Unselectable;
                        }

                        foreach (var connection in connected)
                        {
                            connection.Selection = SelectionState.Secondary;
                        }
                    }
                    break;
                case NotebookState.SelectFourth:
                    // In SelectFourth a valid tap only extends the sequence. SelectedItem,
                    // TappableNotes and highlighting stay as the previous tap left them.
                    if (selectableItem is NoteReactiveModel nextNote && TappableNotes.Exists(x => x.Id == nextNote.Id))
                    {
                        AddNoteToSequence(nextNote);
                    }
                    break;
            }
        }

        /// <summary>
        /// Pairs the tapped note with the previously selected note. On the first tap after
        /// SelectFirst, SelectedItem is null, so no pair is formed and only a sequence number is
        /// assigned.
        /// </summary>
        private void AddNoteToSequence(NoteReactiveModel note)
        {
            var item = SelectedItem;
            if (item is NoteReactiveModel currentNote)
            {
                // Checks both orders, so a pair already recorded as A-B blocks B-A as well.
                if (!NoteSequence.Exists(x => (x.Note1.Id == note.Id && x.Note2.Id == currentNote.Id) ||
                                            (x.Note2.Id == note.Id && x.Note1.Id == currentNote.Id)))
                {
                    var connection = FindConnection(currentNote, note);
                    if (connection != null)
                    {
                        // A pair is recorded only when a connection joins the two notes.
                        NoteSequence.Add(new NoteSequenceItem(currentNote, note, connection));
                    }

                    // The state message is posted to the main thread, so CurrentState changes
                    // after this method returns. It is sent whenever the pair is new, even if no
                    // connection was found.
                    mainThread.BeginInvokeOnMainThread(() =>
                    {
                        StateMachine.SendStateMessage((int)NotebookMessage.SelectItem);
                        CurrentState = (NotebookState)StateMachine.CurrentState;
                    });
                }
            }

            // Numbers follow the sequence length: tapping A gives 1, then B adds pair A-B (count
            // 1) and gets 2, then C adds B-C (count 2) and gets 3. A note that already has a
            // number keeps its first one.
            if (!note.SequenceNumber.HasValue && CurrentState != NotebookState.Normal)
            {
                note.SequenceNumber = NoteSequence.Count + 1;
            }
        }

        /// <summary>
        /// Enters the selection mode only when CanUseTextGenerator passes; otherwise that method
        /// has already shown an alert.
        /// </summary>
        public void StartScatterNote()
        {
            if (CanUseTextGenerator())
            {
                StateMachine.SendStateMessage((int)NotebookMessage.Start);
                CurrentState = (NotebookState)StateMachine.CurrentState;
            }
        }

        /// <summary>
        /// The machine decides the resulting state; CurrentState is then synced to it.
        /// </summary>
        public void CancelScatterNote()
        {
            StateMachine.SendStateMessage((int)NotebookMessage.Cancel);
            CurrentState = (NotebookState)StateMachine.CurrentState;
        }

        public void FinishScatterNote()
        {
            StateMachine.SendStateMessage((int)NotebookMessage.Done);
            CurrentState = (NotebookState)StateMachine.CurrentState;
        }

        /// <summary>
        /// Does nothing outside Normal or when nothing is selected. The target screen is chosen by
        /// the runtime type of the selection and receives only its Id.
        /// </summary>
        public void NavigateToSelectedItem()
        {
            if (CurrentState == NotebookState.Normal)
            {
                if (SelectedItem is NoteReactiveModel note)
                {
                    var parameters = new NoteParameters(note.Id);
                    router.NavigateTo("Note", ScreenPresentationHandler, parameters);
                }
                else if (SelectedItem is ConnectionReactiveModel connection)
                {
                    var parameters = new ConnectionParameters(connection.Id);
                    router.NavigateTo("Connection", ScreenPresentationHandler, parameters);
                }
            }
        }

        /// <summary>
        /// Without a subscription, up to 10 notes are allowed: at 9 notes this returns true, and at
        /// 10 it shows the subscription message and returns false.
        /// </summary>
        public bool CanCreateNote()
        {
            if (HasSubscription)
            {
                return true;
            }
            else if (Notes.Count() < 10)
            {
                return true;
            }
            else
            {
                ShowSubscriptionMessage("Creating more new notes requires a Premium subscription.");
                return false;
            }
        }

        /// <summary>
        /// Shows the alert as a side effect whenever it returns false, so callers do not need to
        /// show their own.
        /// </summary>
        public bool CanUseTextGenerator()
        {
            if (!TypewriterAvailable)
            {
                // The test behind this message is the total counts in TypewriterAvailable: at
                // least 2 notes and 1 connection.
                AlertHandler.DisplayAlert(new AlertDisplay { Title = "Unavailable",
                                                             Message = "You need at least 2 connected notes to use the AI Text Generator." } );
                return false;
            }
            else
            {
                return true;
            }
        }

        private async Task GetNotes(string notebookId)
        {
            // A null or empty Id returns before subscribing, so no notes are loaded.
            if (string.IsNullOrEmpty(notebookId)) return;
            var onNotes = dataStore.WhenGetNotes.Subscribe(OnNotes);
            try
            {
                using (new Busy(this, "NotebookViewModel.GetNotes"))
                {
                    await dataStore.GetNotes(notebookId);
                }
            }
            catch (TaskCanceledException)
            {
                // do nothing, we just left the screen
            }
            catch (Exception ex)
            {
                errorService.ReportError(ex);
            }
            finally
            {
                onNotes.Dispose();
            }
        }

        private void OnNotes(IEnumerable<INote> notes)
        {
            // The lock statement covers only the foreach. NumNotes is set after the lock is
            // released.
            lock (Notes)
            foreach (INote note in notes)
            {
                var existingNote = Notes.FirstOrDefault(x => x.Id == note.Id);
                // Merge rules: an unknown note is added unless archived. A known note changes only
                // when the incoming Updated is strictly newer, and then it is removed if archived
                // or copied over otherwise. Equal timestamps leave it as it is.
                if (existingNote == null && !note.Archived)
                {
                    Notes.Add(new NoteReactiveModel(note));
                }
                else if (existingNote != null && note.Updated > existingNote.Updated)
                {
                    if (note.Archived)
                    {
                        Notes.Remove(existingNote);
                    }
                    else
                    {
                        existingNote.Copy(note);
                    }
                }
            }

            NumNotes = Notes.Count;
        }

        /// <summary>
        /// The coordinates are set in memory before saving, so they stay changed even if the store
        /// call fails. Updated is not stamped here, unlike UpdateNote.
        /// </summary>
        public async Task UpdateNotePosition(NoteReactiveModel note, float x, float y)
        {
            try
            {
                using (new Busy(this, "NotebookViewModel.UpdateNotePosition"))
                {
                    note.X = x;
                    note.Y = y;
                    await dataStore.UpdateNotePosition(note);
                }
            }
            catch (TaskCanceledException)
            {
                // do nothing, we just left the screen
            }
            catch (Exception ex)
            {
                errorService.ReportError(ex);
            }
        }

        public async Task UpdateNote(NoteReactiveModel note)
        {
            try
            {
                using (new Busy(this, "NotebookViewModel.UpdateNote(NoteReactiveModel note)"))
                {
                    note.Updated = DateTime.Now;
                    await dataStore.UpdateNote(note);
                }
            }
            catch (TaskCanceledException)
            {
                // do nothing, we just left the screen
            }
            catch (Exception ex)
            {
                errorService.ReportError(ex);
            }
        }

        /// <summary>
        /// The detail record is stored first so that its Id can be linked through NoteDetailId
        /// before the note itself is stored.
        /// </summary>
        public async Task AddModel(NoteReactiveModel note)
        {
            try
            {
                using (new Busy(this, "NotebookViewModel.AddModel(NoteReactiveModel note)"))
                {
                    var noteDetail = new NoteDetailReactiveModel
                    {
                        Updated = DateTime.Now
                    };

                    await dataStore.AddNoteDetail(noteDetail);

                    note.Updated = DateTime.Now;
                    // Jitter around the camera: with the camera at (100, 50), the note lands
                    // within about one unit of that point on each axis.
                    note.X = CameraPosition.X + rand.NextFloat(-1f, 1f);
                    note.Y = CameraPosition.Y + rand.NextFloat(-1f, 1f);
                    note.NoteDetailId = noteDetail.Id;
                    await dataStore.AddNote(Notebook.Id, note);

                    // The note joins Notes only after both store calls succeed. If either throws,
                    // the catch reports the error and Notes is unchanged.
                    Notes.Add(note);
                    NumNotes = Notes.Count;
                }
            }
            catch (TaskCanceledException)
            {
                // do nothing, we just left the screen
            }
            catch (Exception ex)
            {
                errorService.ReportError(ex);
            }
        }

        /// <summary>
        /// Reloads the single note whose Id was cached under "NoteIdKey". The key is deleted in
        /// finally, so each cached Id is used at most once, whether or not the fetch succeeds.
        /// </summary>
        public async Task UpdateNote()
        {
            var onNote = dataStore.WhenGetNote.Subscribe(OnUpdateNote);
            try
            {
                using (new Busy(this, "NotebookViewModel.UpdateNote"))
                {
                    var noteId = cacheService.GetObject<string>("NoteIdKey");
                    if (!string.IsNullOrEmpty(noteId))
                    {
                        await dataStore.GetNote(noteId);
                    }
                }
            }
            catch (TaskCanceledException)
            {
                // do nothing, we just left the screen
            }
            catch (Exception ex)
            {
                errorService.ReportError(ex);
            }
            finally
            {
                onNote.Dispose();
                cacheService.Delete<string>("NoteIdKey");
            }
        }

        /// <summary>
        /// Only Name, Description, Color and Archived are copied, so other fields of the loaded
        /// note are not applied to the board.
        /// </summary>
        private async void OnUpdateNote(INote note)
        {
            var existingNote = Notes.FirstOrDefault(x => x.Id == note.Id);
            if (existingNote != null)
            {
                existingNote.Name = note.Name;
                existingNote.Description = note.Description;
                existingNote.Color = note.Color;
                existingNote.Archived = note.Archived;

                if (note.Archived)
                {
                    SelectedItem = null;
                    // ToList takes a snapshot because DeleteConnection removes items from
                    // Connections. Enumerating the live collection while it changes would throw.
                    var connections = Connections.Where(x => x.Note1Id == note.Id || x.Note2Id == note.Id).ToList();
                    // Connections are deleted one at a time and awaited before the note is
                    // removed, so no connection is left pointing at a missing note.
                    foreach (var connection in connections)
                    {
                        await DeleteConnection(connection);
                    }
                    Notes.Remove(existingNote);
                    NumNotes = Notes.Count;
                }
                else
                {
                    // refresh the selection to get the new changes
                    SelectedItem = null;
                    // Clearing and then reselecting re-runs the SelectedItem setter, so
                    // highlighting and the quick view pick up the edited values.
                    SelectedItem = existingNote;
                }
            }
        }

        /// <summary>
        /// Same subscribe, fetch and dispose pattern as GetNotes, and it also skips a null or empty
        /// notebook Id.
        /// </summary>
        private async Task GetConnections(string notebookId)
        {
            if (string.IsNullOrEmpty(notebookId)) return;
            var onConnections = dataStore.WhenGetConnections.Subscribe(OnConnections);
            try
            {
                using (new Busy(this, "NotebookViewModel.GetConnections"))
                {
                    await dataStore.GetConnections(notebookId);
                }
            }
            catch (TaskCanceledException)
            {
                // do nothing, we just left the screen
            }
            catch (Exception ex)
            {
                errorService.ReportError(ex);
            }
            finally
            {
                onConnections.Dispose();
            }
        }

        private void OnConnections(IEnumerable<IConnection> connections)
        {
            // Applies the same merge rules as OnNotes: a new unarchived item is added, and a
            // strictly newer one is removed or copied. NumConnections is set once the merge is
            // done.
            lock (Connections)
            foreach (IConnection connection in connections)
            {
                var existingConnection = Connections.FirstOrDefault(x => x.Id == connection.Id);
                if (existingConnection == null && !connection.Archived)
                {
                    Connections.Add(new ConnectionReactiveModel(connection));
                }
                else if (existingConnection != null && connection.Updated > existingConnection.Updated)
                {
                    if (connection.Archived)
                    {
                        Connections.Remove(existingConnection);
                    }
                    else
                    {
                        existingConnection.Copy(connection);
                    }
                }
            }

            NumConnections = Connections.Count;
        }

        /// <summary>
        /// Works only in Normal. The connection is built but not saved; the CreateConnectionPopup
        /// callback must be assigned, and the model is presumably persisted later through AddModel.
        /// </summary>
        public void CreateConnection(NoteReactiveModel note1, NoteReactiveModel note2)
        {
            if (CurrentState == NotebookState.Normal)
            {
                var connection = new ConnectionReactiveModel { Note1Id = note1.Id, Note2Id = note2.Id };
                CreateConnectionPopup(connection, note1, note2);
            }
        }

        /// <summary>
        /// As with notes, the detail record is stored first so that its Id can be set on the
        /// connection before the connection itself is stored.
        /// </summary>
        public async Task AddModel(ConnectionReactiveModel connection)
        {
            try
            {
                using (new Busy(this, "NotebookViewModel.AddModel(ConnectionReactiveModel connection)"))
                {
                    var connectionDetail = new ConnectionDetailReactiveModel
                    {
                        Updated = DateTime.Now
                    };

                    await dataStore.AddConnectionDetail(connectionDetail);

                    connection.ConnectionDetailId = connectionDetail.Id;
                    connection.Updated = DateTime.Now;
                    await dataStore.AddConnection(Notebook.Id, connection);

                    Connections.Add(connection);
                    NumConnections = Connections.Count;
                }
            }
            catch (TaskCanceledException)
            {
                // do nothing, we just left the screen
            }
            catch (Exception ex)
            {
                errorService.ReportError(ex);
            }
        }

        public async Task UpdateConnection(ConnectionReactiveModel connection)
        {
            try
            {
                using (new Busy(this, "NotebookViewModel.UpdateConnection(ConnectionReactiveModel connection)"))
                {
                    connection.Updated = DateTime.Now;
                    await dataStore.UpdateConnection(connection);
                }
            }
            catch (TaskCanceledException)
            {
                // do nothing, we just left the screen
            }
            catch (Exception ex)
            {
                errorService.ReportError(ex);
            }
        }

        /// <summary>
        /// Deletion happens only on Yes. No has a null action, so nothing changes.
        /// </summary>
        public void RemoveConnection(ConnectionReactiveModel connection)
        {
            AlertHandler.DisplayConfirmation(new AlertDisplay
            {
                Title = "Remove Connection",
                Message = "Are you sure you want to remove this connection?",
                ConfirmAction = new AlertAction
                {
                    ButtonTitle = "Yes",
                    Action = async () => await DeleteConnection(connection)
                },
                DenyAction = new AlertAction
                {
                    ButtonTitle = "No",
                    Action = null
                }
            });
        }

        /// <summary>
        /// The connection is removed from Connections before the store call, so it stays removed
        /// locally even if the store deletion fails.
        /// </summary>
        public async Task DeleteConnection(ConnectionReactiveModel connection)
        {
            try
            {
                using (new Busy(this, "NotebookViewModel.DeleteConnection"))
                {
                    Connections.Remove(connection);
                    await dataStore.DeleteConnection(connection.Id);
                    NumConnections = Connections.Count;
                }
            }
            catch (TaskCanceledException)
            {
                // do nothing, we just left the screen
            }
            catch (Exception ex)
            {
                errorService.ReportError(ex);
            }
        }

        /// <summary>
        /// Mirrors UpdateNote(): it uses the Id cached under "ConnectionIdKey" and always deletes
        /// that key afterwards.
        /// </summary>
        public async Task UpdateConnection()
        {
            var onConnection = dataStore.WhenGetConnection.Subscribe(OnUpdateConnection);
            try 
            {
                using (new Busy(this, "NotebookViewModel.UpdateConnection"))
                {
                    var connectionId = cacheService.GetObject<string>("ConnectionIdKey");
                    if (!string.IsNullOrEmpty(connectionId))
                    {
                        await dataStore.GetConnection(connectionId);
                    }
                }
            }
            catch (TaskCanceledException)
            {
                // do nothing, we just left the screen
            }
            catch (Exception ex)
            {
                errorService.ReportError(ex);
            }
            finally
            {
                onConnection.Dispose();
                cacheService.Delete<string>("ConnectionIdKey");
            }
        }

        /// <summary>
        /// An archived connection is simply removed. Unlike an archived note, it has nothing that
        /// depends on it to clean up.
        /// </summary>
        private void OnUpdateConnection(IConnection connection)
        {
            var existingConnection = Connections.FirstOrDefault(x => x.Id == connection.Id);
            if (existingConnection != null)
            {
                existingConnection.Name = connection.Name;
                existingConnection.Description = connection.Description;
                existingConnection.Color = connection.Color;
                existingConnection.Archived = connection.Archived;

                if (connection.Archived)
                {
                    // remove reference to item so that it can be disposed and Garbage Collected
                    SelectedItem = null;
                    Connections.Remove(existingConnection);
                    NumConnections = Connections.Count;
                }
                else
                {
                    // refresh the selection to get the new changes
                    SelectedItem = null;
                    SelectedItem = existingConnection;
                }
            }
        }

        #endregion

        /// <summary>
        /// Example: for note A with connections A-B and C-A, the result is [A-B, B, C-A, C]. A note
        /// linked by two connections appears twice, and a missing note appears as null. Any item
        /// that is neither a note nor a connection gives an empty list.
        /// </summary>
        public List<ISelectable> FindConnectedItems(ISelectable selectedItem)
        {
            var items = new List<ISelectable>();

            var selectedNote = selectedItem as INote;
            var selectedConnection = selectedItem as IConnection;
            if (selectedNote != null)
            {
                // the selectedItem is a Note - display it's connections and notes connected to the item
                var connections = Connections.Where(x => x.Note1Id == selectedNote.Id || x.Note2Id == selectedNote.Id);
                foreach (var connection in connections)
                {
                    items.Add(connection);
                    var connectedNoteId = connection.Note1Id == selectedNote.Id ? connection.Note2Id : connection.Note1Id;
                    items.Add(Notes.FirstOrDefault(x => x.Id == connectedNoteId));
                }
            }
            else if (selectedConnection != null)
            {
                // the selectedItem is a Connection - display it's connected notes
                items.Add(Notes.FirstOrDefault(x => x.Id == selectedConnection.Note1Id));
                items.Add(Notes.FirstOrDefault(x => x.Id == selectedConnection.Note2Id));
            }

            return items;
        }

        /// <summary>
        /// Matches by name and returns the first match, or null. Names are not checked for
        /// uniqueness here.
        /// </summary>
        public NoteReactiveModel FindNote(string name)
        {
            return Notes.FirstOrDefault(x => x.Name == name);
        }

        public ConnectionReactiveModel FindConnection(string name)
        {
            return Connections.FirstOrDefault(x => x.Name == name);
        }

        /// <summary>
        /// The result is lazy and reads the live Selection values only when it is enumerated.
        /// </summary>
        public IEnumerable<ISelectable> FindSelectedItems()
        {
            var selectedNotes = Notes.Where(x => x.Selection == SelectionState.Primary || x.Selection == SelectionState.Secondary);
            var selectedConnections = Connections.Where(x => x.Selection == SelectionState.Primary || x.Selection == SelectionState.Secondary);

            IEnumerable<ISelectable> items =
                (selectedNotes ?? Enumerable.Empty<NoteReactiveModel>())
                .Concat<ISelectable>(selectedConnections ?? Enumerable.Empty<ConnectionReactiveModel>());
            return items;
        }

        /// <summary>
        /// Returns each note that appears at either end of any connection, once, in the order first
        /// met. Ends with no matching note are skipped.
        /// </summary>
        public List<NoteReactiveModel> FindNotesWithConnections()
        {
            var notes = new List<NoteReactiveModel>();

            foreach(var connection in Connections)
            {
                var first = Notes.FirstOrDefault(x => x.Id == connection.Note1Id);
                if (first != null && !notes.Exists(x => x.Id == first.Id)) notes.Add(first);

                var second = Notes.FirstOrDefault(x => x.Id == connection.Note2Id);
                if (second != null && !notes.Exists(x => x.Id == second.Id)) notes.Add(second);
            }

            return notes;
        }

        /// <summary>
        /// Compares by Id, so a different model instance with the same Id still counts as
        /// connected.
        /// </summary>
        public List<NoteReactiveModel> FindUnconnectedNotes(List<NoteReactiveModel> connectedNotes)
        {
            var noteIds = new HashSet<string>(connectedNotes.Select(x => x.Id));
            return Notes.Where(x => !noteIds.Contains(x.Id)).ToList();
        }

        /// <summary>
        /// Splits all connections by whether they touch the note. Results are appended to the
        /// caller's lists, which are not cleared first.
        /// </summary>
        public void FindConnections(NoteReactiveModel note, List<ConnectionReactiveModel> connected, List<ConnectionReactiveModel> unconnected)
        {
            foreach (var connection in Connections)
            {
                if (connection.Note1Id == note.Id || connection.Note2Id == note.Id)
                {
                    connected.Add(connection);
                }
                else
                {
                    unconnected.Add(connection);
                }
            }
        }

        /// <summary>
        /// Lookup works in either direction and returns the first match, or null when the notes are
        /// not joined.
        /// </summary>
        public ConnectionReactiveModel FindConnection(NoteReactiveModel first, NoteReactiveModel second)
        {
            return Connections.FirstOrDefault(x => (x.Note1Id == first.Id && x.Note2Id == second.Id) ||
                                (x.Note1Id == second.Id && x.Note2Id == first.Id));
        }

        public List<ConnectionReactiveModel> FindConnections(NoteReactiveModel note)
        {
            return Connections.Where(x => (x.Note1Id == note.Id || x.Note2Id == note.Id)).ToList();
        }

        /// <summary>
        /// The note must be one end of the connection; if it is neither end, the note for Note1Id
        /// is returned.
        /// </summary>
        public NoteReactiveModel FindConnectedNote(NoteReactiveModel note, ConnectionReactiveModel connection)
        {
            var connectedNoteId = connection.Note1Id == note.Id ? connection.Note2Id : connection.Note1Id;
            return Notes.FirstOrDefault(x => x.Id == connectedNoteId);
        }

        /// <summary>
        /// Returns the note at the far end of each connection touching the given note. A note
        /// joined by two connections appears twice, and missing ends are skipped.
        /// </summary>
        public List<NoteReactiveModel> FindConnectedNotes(NoteReactiveModel note)
        {
            var connectedNotes = new List<NoteReactiveModel>();
            var connections = FindConnections(note);
            foreach (var connection in connections)
            {
                var connectedNote = FindConnectedNote(note, connection);
                if (connectedNote != null) connectedNotes.Add(connectedNote);
            }

            return connectedNotes;
        }
    }
}
