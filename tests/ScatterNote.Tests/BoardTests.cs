/*
 * Exercises the notebook's board game directly against the data store. GameThread.Run posts work
 * to the device's game thread and blocks until it finishes, rethrowing any exception it raised.
 * Every touch of game objects, including building the game, running frames and reading positions,
 * goes through it. The constructor stores three notes and one connection and caches the notebook's
 * parameters. It then builds the game and runs frames until the board shows all three notes and
 * the connection. The tests step frames or call the board's click, drag and hold handlers with
 * screen positions, then check the notes' positions, speed, selection or connection requests.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.ExceptionServices;
using System.Threading;
using InputHelper;
using Microsoft.Xna.Framework;
using MobileCore.Core.Container;
using ResolutionBuddy;
using ScatterNote.Board;
using ScatterNote.Core.Routing.Parameters;
using ScatterNote.Core.ViewModels.Notebook;
using ScatterNote.Data.Models;
using Xunit;

namespace ScatterNote.Tests
{
    /// <summary>Runs on the device's game thread, where the app's games run: MonoGame ties itself to one thread.</summary>
    static class GameThread
    {
        /// <summary>
        /// The function's result and any exception are captured in the closure. The event is set
        /// even after a failure, so the waiting test thread always wakes.
        /// </summary>
        public static T Run<T>(Func<T> function)
        {
            T result = default;
            ExceptionDispatchInfo error = null;
            using var done = new ManualResetEventSlim();
            Android.StandIn.GameThread.Post(() =>
            {
                try { result = function(); }
                catch (Exception e) { error = ExceptionDispatchInfo.Capture(e); }
                done.Set();
            });
            // A 30-second limit turns a hung game thread into a TimeoutException instead of a test
            // that never ends.
            if (!done.Wait(TimeSpan.FromSeconds(30))) throw new TimeoutException("the game thread is stuck");
            // Rethrows the game thread's exception with its original stack trace.
            error?.Throw();
            return result;
        }

        public static void Run(Action action) => Run(() => { action(); return 0; });
    }

    /// <summary>The notebook's game on its own, on the data store with a notebook: Gandalf and Bilbo connected, the Ring apart.</summary>
    public class BoardTests : StoreTests, IDisposable
    {
        readonly List<string> askedToConnect = new List<string>();
        readonly NotebookViewModel notebook;
        readonly NotebookGame game;
        readonly BoardView board;

        public BoardTests()
        {
            // Colours are stored as "R G B A" strings; "6 36 105 255" is an opaque dark blue.
            var lotr = new NotebookModel { Name = "LotR", Color = "6 36 105 255", Updated = DateTime.Now };
            store.AddNotebook(lotr).Wait();
            NoteModel Note(string name, float x, float y, string color)
            {
                var note = new NoteModel { Name = name, X = x, Y = y, Color = color, Updated = DateTime.Now };
                store.AddNote(lotr.Id, note).Wait();
                return note;
            }
            // Gandalf and Bilbo share y = 4096, 1300 units apart in x. The Ring sits at (2048,
            // 3200), between them in x and 896 units above.
            var gandalf = Note("Gandalf", 1400, 4096, "200 40 40 255");
            var bilbo = Note("Bilbo", 2700, 4096, "40 160 40 255");
            Note("Ring", 2048, 3200, "250 220 60 255");
            store.AddConnection(lotr.Id, new ConnectionModel { Name = "friends", Note1Id = gandalf.Id, Note2Id = bilbo.Id, Color = "255 255 255 255", Updated = DateTime.Now }).Wait();

            // the notebooks screen opens it so
            new NotebookParameters(lotr).AddToCache();
            notebook = DependencyContainer.Get<NotebookViewModel>();
            // The popup is replaced by a recorder that logs "first - second" note names, e.g.
            // "Ring - Gandalf".
            notebook.CreateConnectionPopup = (connection, note1, note2) => askedToConnect.Add(note1.Name + " - " + note2.Name);
            game = GameThread.Run(() => new NotebookGame(notebook));
            Frames(1);
            // The lookup follows one frame, and Single throws unless exactly one BoardView exists
            // by then.
            board = GameThread.Run(() => game.ScreenManager.FindScreens<BoardView>().Single());
            // Runs up to 300 frames, stopping as soon as three note boids and one connection
            // exist; the loop does not fail if they never appear.
            for (var i = 0; i < 300 && (GameThread.Run(() => Boids().Count) < 3 || notebook.Connections.Count < 1); i++)
                Frames(1);
        }

        // its graphics and window, not the game: a disposed game quits SDL, after which DesktopGL runs no other game
        public void Dispose() => GameThread.Run(() => { game.Exit(); game.Graphics.Dispose(); ((IDisposable)game.Window).Dispose(); });

        /// <summary>
        /// All the frames run in one post, so 120 frames cost a single hand-off to the game thread.
        /// </summary>
        void Frames(int count) => GameThread.Run(() => { for (var i = 0; i < count; i++) game.RunOneFrame(); });

        /// <summary>
        /// Only NoteBoid entries are kept from every flock.
        /// </summary>
        List<NoteBoid> Boids() => board.Flocks.SelectMany(x => x.Flock.Boids).OfType<NoteBoid>().ToList();

        NoteBoid Boid(string name) => Boids().Single(x => x.ViewModel.Name == name);

        float Distance(string first, string second) => GameThread.Run(() => Vector2.Distance(Boid(first).Position, Boid(second).Position));

        /// <summary>Where a note is in the game's virtual screen, where the touch manager reports touches.</summary>
        Vector2 OnScreen(string name) => GameThread.Run(() => Vector2.Transform(Boid(name).Position, board.GetCameraMatrix() * Matrix.Invert(Resolution.TransformationMatrix())));

        [Fact]
        public void TheNotesAndTheirConnectionAppearInTheirColours()
        {
            // Sorted by name so that flock order does not affect the comparison.
            var boids = GameThread.Run(() => Boids().Select(x => (x.ViewModel.Name, x.BackgroundColor)).OrderBy(x => x.Name).ToList());
            Assert.Equal(new[] { ("Bilbo", new Color(40, 160, 40)), ("Gandalf", new Color(200, 40, 40)), ("Ring", new Color(250, 220, 60)) }, boids);
            var line = GameThread.Run(() => board.FindConnectionAtPosition((Boid("Gandalf").Position + Boid("Bilbo").Position) / 2)?.BackgroundColor);
            // The connection was stored as opaque white "255 255 255 255", but it is expected at
            // 0.4 alpha where the midpoint between the two notes hits it.
            Assert.Equal(new Color(Color.White, 0.4f), line);
            Assert.Empty(errors.Reported);
        }

        [Fact]
        public void ConnectedNotesDrawNearer()
        {
            var before = (connected: Distance("Gandalf", "Bilbo"), unconnected: Distance("Bilbo", "Ring"));
            Frames(120);
            // The connected pair must close more than twice the gap closed by the unconnected
            // pair: if Bilbo and the Ring draw 10 units nearer, Gandalf and Bilbo must draw more
            // than 20 nearer.
            Assert.True(before.connected - Distance("Gandalf", "Bilbo") > 2 * (before.unconnected - Distance("Bilbo", "Ring")));
        }

        [Fact]
        public void ANoteFlickedAgainBeforeItsFlickEndsComesToRest()
        {
            // as connecting two notes and at once taking the connection off flicks them twice
            GameThread.Run(() => { Boid("Ring").Flick(new Vector2(1, 1), 500); Boid("Ring").Flick(new Vector2(1, 1), 500); });
            Frames(240);
            // After 240 frames the twice-flicked note's speed must have fallen below 20.
            Assert.True(GameThread.Run(() => Boid("Ring").Speed) < 20);
        }

        [Fact]
        public void AClickOnANoteSelectsIt()
        {
            // The board's click handler takes touch positions, so the note's world position is
            // converted to the virtual screen first.
            var ring = OnScreen("Ring");
            GameThread.Run(() => board.CheckClick(new ClickEventArgs(ring, false)));
            Assert.Equal("Ring", notebook.SelectedItem?.Name);
        }

        [Fact]
        public void ADragMovesTheNote()
        {
            var start = OnScreen("Ring");
            var finger = start + new Vector2(-150, 250);
            // The expected spot is the finger converted back to game coordinates, so the note must
            // land exactly under the finger.
            var target = GameThread.Run(() => board.MouseToGameCoord(finger));

            GameThread.Run(() => board.CheckDrag(new DragEventArgs(start, finger, finger - start)));

            Assert.Equal(target, GameThread.Run(() => Boid("Ring").Position));
        }

        [Fact]
        public void HoldingADraggedNoteOverAnotherAsksToConnectThem()
        {
            var ring = OnScreen("Ring");
            var gandalf = OnScreen("Gandalf");
            // Dragging the Ring onto Gandalf and then holding there must raise one request, with
            // the dragged note named first.
            GameThread.Run(() => board.CheckDrag(new DragEventArgs(ring, gandalf, gandalf - ring)));
            GameThread.Run(() => board.CheckHold(new HoldEventArgs(gandalf)));
            Assert.Equal(new[] { "Ring - Gandalf" }, askedToConnect);
        }
    }
}
