/*
 * Drives the notebook board end to end through the example host. OnTheBoard seeds the store with a
 * notebook, three notes, optional extra notes and one connection, then relaunches, opens the
 * notebook and waits for the notes to settle. Tests then send gestures through Do and read the
 * board back in three ways: screen positions (At, Spot), simulation positions taken on the device
 * thread (World), and stored rows (SavedNotes, SavedConnections). The stored-row helpers poll
 * until the online and local copies agree. They query by the shared notebookId, so they only work
 * after OnTheBoard has set it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Android.StandIn;
using Microsoft.Xna.Framework;
using MobileCore.Core.Container;
using MobileCore.Data.Interfaces;
using ScatterNote.Board;
using ScatterNote.Data.DataStores;
using ScatterNote.Data.Interfaces;
using ScatterNote.Data.Models;
using ScatterNote.Data.Repositories;
using ScatterNote.Example;
using Xunit;

namespace ScatterNote.Tests
{
    /// <summary>The notebook's board, through the example's host: the game runs in its window (under xvfb-run) and the
    /// board's touches are the mouse there.</summary>
    public partial class AppTests
    {
        /// <summary>
        /// Set at the end of OnTheBoard and read by the Saved helpers.
        /// </summary>
        string notebookId;

        /// <summary>A signed-in user opens the notebook LotR: Gandalf and Bilbo are friends, the Ring lies apart, and
        /// more notes along the bottom.</summary>
        async Task OnTheBoard(int more = 0)
        {
            // The data is written before Device.Reset and Host.Launch, so the launched host
            // already has it when "tap LotR" looks for the notebook.
            LaunchWithAccount(signedIn: true);
            var store = DependencyContainer.Get<IDataStore>();
            var lotr = new NotebookModel { Name = "LotR", Color = "6 36 105 255", Updated = DateTime.Now };
            await store.AddNotebook(lotr);
            // Colours are space-separated four-component strings, and the default is white. Each
            // note is added under lotr and returned so its Id can be used for the connection.
            async Task<NoteModel> Note(string name, float x, float y, string color = "255 255 255 255")
            {
                var note = new NoteModel { Name = name, Description = "the " + name, X = x, Y = y, Color = color, Updated = DateTime.Now };
                await store.AddNote(lotr.Id, note);
                return note;
            }
            // Gandalf and Bilbo share y 4096 and stand 1300 apart in x, with the Ring above and
            // between them. Extra notes run along y 4800 from x 1000 in steps of 400, so more: 6
            // gives x 1000 to 3000.
            var gandalf = await Note("Gandalf", 1400, 4096);
            var bilbo = await Note("Bilbo", 2700, 4096);
            await Note("Ring", 2048, 3200, "250 220 60 255");
            for (var i = 0; i < more; i++)
                await Note("Orc" + i, 1000 + 400 * i, 4800);
            // Links the two notes by the Ids they received when they were added, so it has to come
            // after them.
            await store.AddConnection(lotr.Id, new ConnectionModel { Name = "friends", Note1Id = gandalf.Id, Note2Id = bilbo.Id, Color = "255 255 255 255", Updated = DateTime.Now });
            notebookId = lotr.Id;
            Device.Reset();
            Host.Launch();
            Do("tap LotR");
            // the camera fits the notes for a second or so after the board opens: a finger waits till they stand still
            for (var tries = 0; tries < 20; tries++)
            {
                // Keyed by name, so duplicate note names would make ToDictionary throw.
                var before = Host.Notes.ToDictionary(n => n.Name, n => n.Position);
                Thread.Sleep(250);
                // The board counts as still once every note moved under 10 pixels in 250 ms. After
                // 20 tries, about five seconds, the loop just ends without failing.
                if (Host.Notes.All(n => Vector2.Distance(n.Position, before[n.Name]) < 10))
                    break;
            }
        }

        /// <summary>
        /// Screen position of the named note. Single throws if the name is missing or repeated.
        /// </summary>
        static Vector2 At(string note) => Host.Notes.Single(n => n.Name == note).Position;

        /// <summary>
        /// Truncates to whole pixels in the "x,y" form that Do's commands take, e.g. (812.7, 404.2)
        /// gives "812,404".
        /// </summary>
        static string Spot(Vector2 at) => $"{(int)at.X},{(int)at.Y}";

        /// <summary>
        /// The note's simulation position, read on the device thread. It is the position the store
        /// saves, as the drag test compares the two.
        /// </summary>
        static Vector2 World(string note) => Device.Run(() => Host.Game.ScreenManager.FindScreens<BoardView>().Single().Flocks
            .SelectMany(f => f.Flock.Boids).OfType<NoteBoid>().Single(b => b.ViewModel.Name == note).Position);

        /// <summary>The notebook's notes or connections as the data store saved them, once SQLite and Firestore agree and
        /// the condition holds (some saves run on the thread pool, which the device's idle wait does not see).</summary>
        async Task<T[]> Saved<T>(Func<IRepository, Task<IEnumerable<T>>> get, Func<T, object> key, Func<T[], bool> until) where T : INameable
        {
            // Declared outside the loop so the last online read is still returned if the copies
            // never agree within 50 tries.
            T[] online = null;
            // The delay sits in the increment, so it runs only between failed tries, never before
            // the first one.
            for (var tries = 0; tries < 50; tries++, await Task.Delay(100))
            {
                online = (await get(Firestore)).OrderBy(x => x.Name).ToArray();
                var local = (await get(new SqlRepository(""))).OrderBy(x => x.Name).ToArray();
                // Both sides are sorted by name before their keys are compared, so the order the
                // repositories return rows in doesn't matter.
                if (until(online) && online.Select(key).SequenceEqual(local.Select(key)))
                    break;
            }
            // Returns the Firestore copy, which may not meet the condition if the tries ran out.
            return online;
        }

        Task<INote[]> SavedNotes(Func<INote[], bool> until) =>
            Saved(r => r.GetNotes(notebookId), n => (n.Name, n.Description, n.Color, n.X, n.Y), until);

        Task<IConnection[]> SavedConnections(Func<IConnection[], bool> until) =>
            Saved(r => r.GetConnections(notebookId), c => (c.Name, c.Note1Id, c.Note2Id), until);

        [Fact]
        public async Task TheBoardShowsTheNotebooksNameColourNotesAndConnectionAndTheFlockMoves()
        {
            await OnTheBoard();
            Assert.Equal(("NotebookActivity", "LotR"), (Screen, Text("toolbar_title_text")));
            Assert.Equal(new[] { "Bilbo", "Gandalf", "Ring" }, Host.Notes.Select(n => n.Name).OrderBy(n => n));
            Assert.Contains("connection \"friends\": Gandalf - Bilbo\n", Host.Screen());
            // The notebook's "6 36 105 255" becomes the board's clear colour.
            Assert.Equal(new Color(6, 36, 105), Device.Run(() => Host.Game.ScreenManager.ClearColor));

            // With no touches, the connected notes pull together: at least 50 units closer after a
            // second.
            var apart = Vector2.Distance(World("Gandalf"), World("Bilbo"));
            Thread.Sleep(1000);
            Assert.True(Vector2.Distance(World("Gandalf"), World("Bilbo")) < apart - 50);
        }

        [Fact]
        public async Task AddNoteSavesItNearTheCameraAndUnpaidTheEleventhAsksForASubscription()
        {
            // Six extra notes make nine. Frodo is the tenth, so the next add is the eleventh,
            // which unpaid asks for a subscription.
            await OnTheBoard(more: 6);
            // Back closes the add popup without creating a note.
            Do("tap notebook_addnote", "back");
            Assert.Equal(("NotebookActivity", null), (Screen, Device.Find("note_popup_window")));

            Do("tap notebook_addnote", "type createnote_titlebar_edittext Frodo", "tap createnote_create_button");
            var window = Device.Run(() => Host.Game.Window.ClientBounds);
            // A new note lands within 50 pixels of the window's centre.
            Assert.InRange(Vector2.Distance(At("Frodo"), new Vector2(window.Width, window.Height) / 2), 0, 50);
            Assert.Contains("Frodo", (await SavedNotes(notes => notes.Length == 10)).Select(n => n.Name));

            Do("tap notebook_addnote");
            Assert.Equal("Subscription Required: Creating more new notes requires a Premium subscription.", Alert);
        }

        [Fact]
        public async Task ATapSelectsANoteOrConnectionTheQuickviewSavesEditsATapAgainDeselectsAndEditOrADoubleTapOpensIt()
        {
            await OnTheBoard();
            Do("click Ring");
            // Masking with 0xFFFFFF drops the alpha, leaving 0xFADC3C, the Ring's "250 220 60".
            Assert.Equal(("Ring", "the Ring", 0xFADC3C), (Text("notebook_quickview_title"), Text("notebook_quickview_detail"), CardColor("notebook_quickview_color_cardview") & 0xFFFFFF));

            Do("type notebook_quickview_title Precious", "ime notebook_quickview_title", "type notebook_quickview_detail mine", "ime notebook_quickview_detail",
                "tap notebook_quickview_color", "tap blue");
            // Waits until the blue ("51 168 199 255") is stored, then takes the renamed note.
            var ring = (await SavedNotes(notes => notes.Any(n => n.Color == "51 168 199 255"))).Single(n => n.Name == "Precious");
            Assert.Equal(("mine", "51 168 199 255"), (ring.Description, ring.Color));
            Assert.Matches("note \"Precious\" at \\d+,\\d+ selected\n", Host.Screen());

            // Clicking the selected note again deselects it and closes the quickview.
            Do("click Precious");
            Assert.Null(Device.Find("notebook_quickview_view"));

            // The midpoint of the two connected notes lies on their connection, so a click there
            // selects "friends".
            var friends = Spot((At("Gandalf") + At("Bilbo")) / 2);
            Do($"click {friends}");
            Assert.Equal("friends", Text("notebook_quickview_title"));
            Do("back");
            Assert.Equal(("NotebookActivity", null), (Screen, Device.Find("notebook_quickview_view")));
            Do($"click {friends}", "tap notebook_quickview_edit");
            Assert.Equal("ConnectionActivity", Screen);

            // After back, a double click opens the note's own screen rather than the quickview.
            Do("back", "doubleclick Precious");
            Assert.Equal("NoteActivity", Screen);
        }

        [Fact]
        public async Task DraggingTheBackgroundOrPinchingMakesTheCameraManualUntilResetAndADraggedNoteKeepsItsPlaceWhenTheBoardLeaves()
        {
            await OnTheBoard();
            // Dragging the background switches to manual camera and brings up the reset button.
            // Reset returns to auto and hides the button.
            Do("drag 50,50 250,150");
            Assert.Contains(", manual camera\n", Host.Screen());
            Assert.NotNull(Device.Find("notebook_reset"));
            Do("tap notebook_reset");
            Assert.Contains(", auto camera\n", Host.Screen());
            Assert.Null(Device.Find("notebook_reset"));
            Do("pinch 300,300 3");
            Assert.Contains(", manual camera\n", Host.Screen());

            var ring = World("Ring");
            // A 200-pixel screen drag moves the Ring more than 200 units in the simulation after
            // the pinch.
            Do($"drag Ring {Spot(At("Ring") + new Vector2(0, 200))}");
            var moved = World("Ring");
            Assert.True(moved.Y - ring.Y > 200);

            Do("back");
            // Leaving the board stores the dragged position. The poll waits for the stored y to
            // pass the old one by 200, and the result must lie within 20 units of the dragged
            // position.
            var saved = (await SavedNotes(notes => notes.Single(n => n.Name == "Ring").Y > ring.Y + 200)).Single(n => n.Name == "Ring");
            Assert.Equal("NotebooksActivity", Screen);
            Assert.InRange(Vector2.Distance(new Vector2(saved.X, saved.Y), moved), 0, 20);
        }

        [Fact]
        public async Task HoldingADraggedNoteOnAnotherConnectsThemAndOnAConnectedOneRemovesTheConnection()
        {
            await OnTheBoard();
            // Holding the Ring over Gandalf opens the connection popup, and back dismisses it
            // without connecting.
            Do("hold Ring Gandalf", "back");
            Assert.Equal(("NotebookActivity", null), (Screen, Device.Find("connection_popup_window")));

            Do("hold Ring Gandalf");
            // The popup names both ends in hold order.
            Assert.Equal("Ring <-> Gandalf", Text("createnote_subtitle_label"));
            Do("type createnote_titlebar_edittext burden", "tap createnote_create_button");
            Assert.Contains("connection \"burden\": Ring - Gandalf\n", Host.Screen());
            Assert.Equal(new[] { "burden", "friends" }, (await SavedConnections(c => c.Length == 2)).Select(c => c.Name));

            // Holding over a note that is already connected asks to remove the connection instead.
            Do("hold Ring Gandalf");
            Assert.Equal("Remove Connection: Are you sure you want to remove this connection?", Alert);
            Do("alert Yes");
            Assert.DoesNotContain("burden", Host.Screen());
            Assert.Equal(new[] { "friends" }, (await SavedConnections(c => c.Length == 1)).Select(c => c.Name));
        }

        [Fact]
        public async Task TheMenuOpensSettingsHelpAndAccountAndArchivesTheNotebookOnceConfirmed()
        {
            await OnTheBoard();
            // The menu drawer closes on back and stays on the board.
            Do("tap toolbar_right_Button", "back");
            Assert.Equal(("NotebookActivity", null), (Screen, Device.Find("notebook_navdrawer")));

            Do("tap toolbar_right_Button", "tap notebooknavdrawer_settings");
            Assert.Equal("LotR", Text("createnote_titlebar_edittext"));
            Do("tap close", "tap toolbar_right_Button", "tap notebooknavdrawer_help");
            Assert.Equal("NotebookHelpActivity", Screen);
            Do("tap skip", "tap toolbar_right_Button", "tap notebooknavdrawer_account");
            Assert.Equal("AccountSettingsActivity", Screen);

            // Once confirmed, archiving leaves the notebooks list empty.
            Do("back", "tap toolbar_right_Button", "tap notebooknavdrawer_archive");
            Assert.StartsWith("Archive Notebook: Are you sure", Alert);
            Do("alert Yes");
            Assert.Equal(("NotebooksActivity", 0), (Screen, Listed.Length));
        }
    }
}
