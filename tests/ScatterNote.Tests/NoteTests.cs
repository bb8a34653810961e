/*
 * Drives the note and connection screens end to end. LotR signs in and builds a four-note notebook
 * through the data store, and Open caches parameters and routes to a screen. Tests then act
 * through Do steps and read the current screen with Text, Screen and Alert. Board starts the
 * notebook view model as the board screen does and waits for its items, so a test can later
 * refresh it and see what another screen changed. Results are checked both on screen and in the
 * repository bound as IRepository.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Android.StandIn;
using MobileCore.Core.Container;
using MobileCore.Core.Routing;
using MobileCore.Core.Services.Interfaces;
using ScatterNote.Core.Routing.Parameters;
using ScatterNote.Core.ViewModels.Notebook;
using ScatterNote.Data.DataStores;
using ScatterNote.Data.Models;
using ScatterNote.Data.Repositories;
using ScatterNote.Example;
using SQLite;
using Xunit;

namespace ScatterNote.Tests
{
    /// <summary>The note and connection screens, opened as the board opens them.</summary>
    public partial class AppTests
    {
        /// <summary>
        /// Resolved on each use, so it follows whatever repository the current launch bound.
        /// </summary>
        static IRepository Firestore => DependencyContainer.Get<IRepository>();

        /// <summary>A signed-in user's notebook: Bilbo - Ring - Frodo connected in a row, Gandalf apart.</summary>
        static async Task<(NotebookModel notebook, NoteModel[] notes, ConnectionModel[] connections)> LotR()
        {
            LaunchWithAccount(signedIn: true);
            var store = DependencyContainer.Get<IDataStore>();
            var lotr = new NotebookModel { Name = "LotR", Updated = DateTime.Now };
            // Items go through the store, which fills in the Ids the tests later use to open
            // screens and read back from Firestore.
            await store.AddNotebook(lotr);
            var notes = new[] { ("Bilbo", "a hobbit of the Shire"), ("Ring", "the One Ring"), ("Frodo", "Bilbo's heir"), ("Gandalf", "a wizard") }
                .Select(x => new NoteModel { Name = x.Item1, Description = x.Item2, Updated = DateTime.Now }).ToArray();
            foreach (var note in notes)
                await store.AddNote(lotr.Id, note);
            // Bilbo-Ring and Ring-Frodo: both connections touch Ring, which the archive test
            // relies on.
            var connections = new[] { new ConnectionModel { Name = "found", Note1Id = notes[0].Id, Note2Id = notes[1].Id, Updated = DateTime.Now },
                new ConnectionModel { Name = "carries", Note1Id = notes[1].Id, Note2Id = notes[2].Id, Updated = DateTime.Now } };
            foreach (var connection in connections)
                await store.AddConnection(lotr.Id, connection);
            return (lotr, notes, connections);
        }

        /// <summary>Opens a screen as the board does: its parameters cached, then the router.</summary>
        static void Open(string screen, IParameters parameters)
        {
            // Navigation runs inside Device.Run, and WaitIdle waits for the device to settle, so
            // the screen is up before a test reads it.
            Device.Run(() => DependencyContainer.Get<IRouter>().NavigateTo(screen, null, parameters));
            Device.WaitIdle();
        }

        /// <summary>The notebook screen's view model, started as NotebookActivity starts it, once its items are in.</summary>
        static NotebookViewModel Board(NotebookModel notebook, int notes, int connections)
        {
            new NotebookParameters(notebook).AddToCache();
            var board = DependencyContainer.Get<NotebookViewModel>();
            // The current activity answers the board's alerts.
            board.AlertHandler = (IAlertHandler)Device.Current;
            Device.Run(() => board.Start());
            // Start loads asynchronously; waiting up to ten seconds for the exact counts fails the
            // test if the items never arrive.
            Assert.True(SpinWait.SpinUntil(() => board.Notes.Count == notes && board.Connections.Count == connections, 10000));
            return board;
        }

        [Fact]
        public async Task TheNoteScreenShowsItsTextsAndBackSavesThemAlsoAfterARestart()
        {
            var (_, notes, _) = await LotR();
            Open("Note", new NoteParameters(notes[0].Id));
            Assert.Equal(("Bilbo", "a hobbit of the Shire", ""), (Text("note_title_edittext"), Text("note_detail_edittext"), Text("note_notes_edittext")));
            // Just opening the note gives it a detail record in Firestore.
            Assert.NotNull((await Firestore.GetNote(notes[0].Id)).NoteDetailId);

            Do("type note_title_edittext Bilbo Baggins", "type note_detail_edittext the burglar", "type note_notes_edittext There and back again", "back");
            Assert.Equal("NotebooksActivity", Screen);

            // After the device is reset and the app launched again, the texts that back saved must
            // come back from storage.
            Device.Reset();
            Host.Launch();
            Open("Note", new NoteParameters(notes[0].Id));
            Assert.Equal(("Bilbo Baggins", "the burglar", "There and back again"), (Text("note_title_edittext"), Text("note_detail_edittext"), Text("note_notes_edittext")));
        }

        [Fact]
        public async Task TheNoteSettingsAndColourPopupsSaveAndHelpOpensNoteHelp()
        {
            var (_, notes, _) = await LotR();
            Open("Note", new NoteParameters(notes[0].Id));
            Do("tap toolbar_right_Button", "tap notenavdrawer_settings", "type createnote_titlebar_edittext Bilbo B.", "tap createnote_selectcolor_button", "tap blue", "tap createnote_create_button");
            var saved = await Firestore.GetNote(notes[0].Id);
            // The colour is stored as this string, and the test compares it verbatim.
            Assert.Equal(("Bilbo B.", "51 168 199 255"), (saved.Name, saved.Color));
            Assert.Equal("Bilbo B.", Text("note_title_edittext"));

            Do("tap toolbar_right_Button", "tap notenavdrawer_help");
            Assert.Equal("NoteHelpActivity", Screen);
        }

        [Fact]
        public async Task ArchivingANoteAsksNeedsAConnectionAndTakesItAndItsConnectionsOffTheBoard()
        {
            var (lotr, notes, _) = await LotR();
            var board = Board(lotr, 4, 2);
            Open("Note", new NoteParameters(notes[1].Id));
            Do("tap toolbar_right_Button", "tap notenavdrawer_archive");
            Assert.Equal("Archive Note: Are you sure you want to archive this note?\nIt can be restored later from the Archived Items screen.", Alert);

            // Offline, confirming shows a toast and the note screen stays open.
            Device.Offline = true;
            Do("alert Yes");
            Assert.Equal(("NoteActivity", "Must be online to archive notes"), (Screen, Device.Toasts.Single()));

            Device.Offline = false;
            Do("tap toolbar_right_Button", "tap notenavdrawer_archive", "alert Yes");
            Assert.Equal("NotebooksActivity", Screen);
            Assert.True((await Firestore.GetNote(notes[1].Id)).Archived);

            // the board's OnResume
            Device.Run(() => board.UpdateNote());
            // The wait's result is not checked; the assertions below fail if the refresh has not
            // happened.
            SpinWait.SpinUntil(() => board.Notes.Count < 4, 10000);
            Assert.Equal(new[] { "Bilbo", "Frodo", "Gandalf" }, board.Notes.Select(x => x.Name));
            Assert.Empty(board.Connections);
            Assert.Empty(await Firestore.GetConnections(lotr.Id));
        }

        [Theory]
        [InlineData("Note")]
        [InlineData("Connection")]
        public async Task AScreenWhoseNewDetailCannotBeSavedStaysOpen(string screen)
        {
            var (_, notes, connections) = await LotR();
            // the local database fails: the table the new detail goes to is gone
            using (var db = new SQLiteConnection(new SqlRepository().DatabasePath))
                db.Execute($"drop table {screen}Detail");

            Open(screen, screen == "Note" ? new NoteParameters(notes[0].Id) : new ConnectionParameters(connections[0].Id));

            // The screen stays open, and the failure is not recorded as a device error.
            Assert.Equal(screen + "Activity", Screen);
            Assert.Empty(Device.Errors);
        }

        [Fact]
        public async Task TheConnectionScreenShowsBothNotesSavesItsTextsAndSettingsAndArchives()
        {
            var (_, _, connections) = await LotR();
            Open("Connection", new ConnectionParameters(connections[0].Id));
            Assert.Equal(("Bilbo <-> Ring", "found"), (Text("connection_notes_text"), Text("connection_title_edittext")));

            // The settings popup shows the connection's two note names as its subtitle.
            Do("tap toolbar_right_Button", "tap connection_navdrawer_appsettings_button");
            Assert.Equal("Bilbo <-> Ring", Text("createnote_subtitle_label"));
            Do("tap createnote_selectcolor_button", "tap red", "tap createnote_create_button",
                "type connection_title_edittext finds", "type connection_detail_edittext in a cave", "type connection_notes_edittext Riddles in the dark", "tap toolbar_left_Button");
            Assert.Equal("NotebooksActivity", Screen);
            var saved = await Firestore.GetConnection(connections[0].Id);
            // The notes text lives in the connection's detail record, which is read through
            // ConnectionDetailId.
            Assert.Equal(("finds", "in a cave", "107 1 1 255", "Riddles in the dark"),
                (saved.Name, saved.Description, saved.Color, (await Firestore.GetConnectionDetail(saved.ConnectionDetailId)).FullText));

            Open("Connection", new ConnectionParameters(connections[0].Id));
            Assert.Equal("Riddles in the dark", Text("connection_notes_edittext"));
            Do("tap toolbar_right_Button", "tap connection_navdrawer_help_button");
            Assert.Equal("NoteHelpActivity", Screen);
            // Goes back from help, then archives from the drawer and confirms.
            Do("back", "tap toolbar_right_Button", "tap connection_navdrawer_archive_button", "alert Yes");
            Assert.True((await Firestore.GetConnection(connections[0].Id)).Archived);
        }
    }
}
