// The host: what Android does for ScatterNote on the stand-in device - the data folder, ReactiveUI's main-thread
// scheduler, the app's launch - and the user's commands. The example and the tests start the app through it.
// The board's touches are the mouse in the game window, moved with xdotool (X's test input, under Xvfb).
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reactive.Concurrency;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using Android.App;
using Android.StandIn;
using Android.Views;
using Android.Widget;
using Microsoft.Xna.Framework;
using MobileCore.Data;
using ReactiveUI;
using ScatterNote.Board;
using ScatterNote.Droid;
using ScatterNote.Droid.Activities;

namespace ScatterNote.Example
{
    public static class Host
    {
        /// <summary>Makes the folder the device's data folder (HOME; .NET's Personal folder is HOME/Documents
        /// and is found only where it exists).</summary>
        public static string UseDataFolder(string folder)
        {
            folder = Path.GetFullPath(folder);
            Directory.CreateDirectory(Path.Combine(folder, "Documents"));
            // This has to happen before the app makes its SqlRepository, which reads the Personal
            // folder in its constructor.
            Environment.SetEnvironmentVariable("HOME", folder);
            return folder;
        }

        /// <summary>Launches the app as the device does: its Application class (the manifest's, from the [Application]
        /// attribute), OnCreate, then the launcher activity; returns when the device is idle.</summary>
        public static void Launch()
        {
            // as ReactiveUI's Android platform does: main-thread work runs on the device's main thread, at once when
            // already there, posted otherwise
            RxApp.MainThreadScheduler = new SynchronizationContextScheduler(Device.Run(() => SynchronizationContext.Current), false);
            // Single throws unless exactly one type carries [Application].
            Device.Launch(typeof(SplashActivity).Assembly.GetTypes().Single(t => t.GetCustomAttribute<ApplicationAttribute>() != null));
            // the splash screen routes from a thread-pool task, which the device's idle wait does not see
            SpinWait.SpinUntil(() => !(Device.Current is SplashActivity), 10000);
            Device.WaitIdle();
        }

        /// <summary>Does one command of the user: tap VIEW [N], type VIEW TEXT, ime VIEW, alert BUTTON, back, screen,
        /// offline on|off; false for quit. VIEW is an id name, content description or text; N counts matches from 1.
        /// On the board: click SPOT, doubleclick SPOT, drag SPOT SPOT, hold SPOT SPOT (drag and keep the finger there),
        /// pinch SPOT N (spread the fingers by N wheel notches, less than 0 to close them), screenshot FILE; a SPOT
        /// is a note's name (in quotes if it has spaces) or x,y in the game window.</summary>
        public static bool Execute(string command)
        {
            // An empty command gives no words, so FirstOrDefault is null and it counts as
            // "screen".
            var words = command.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
            var rest = words.Length > 1 ? words[1].Trim() : "";
            // A quoted name keeps its spaces and loses its quotes: drag "My note" 10,20 gives ["My
            // note", "10,20"].
            var spots = Regex.Matches(rest, "\"[^\"]*\"|\\S+").Select(m => m.Value.Trim('"')).ToList();
            switch (words.FirstOrDefault())
            {
                case "click":
                    Press(Spot(spots[0]));
                    Release(20); // past a double tap's time
                    return true;
                case "doubleclick":
                    var spot = Spot(spots[0]);
                    Press(spot);
                    Release(1);
                    Press(spot);
                    Release();
                    return true;
                case "drag":
                case "hold":
                    var from = Spot(spots[0]);
                    var at = Press(from);
                    // toward where the target is now (the camera may move), the last step once more
                    for (var step = 1; step <= 11; step++)
                    {
                        // The target is found again on each step. Steps 1 to 10 go a tenth of the
                        // way each: from 100,100 to 200,100, step 3 is 130,100. Step 11 repeats
                        // step 10, so it moves only if the target moved.
                        var next = Pixel(from + (Spot(spots[1]) - from) * Math.Min(step, 10) / 10);
                        // X moves a held mouse only by relative moves
                        Xdotool($"mousemove_relative -- {next.X - at.X} {next.Y - at.Y}");
                        at = next;
                        // The last two steps wait three frames so the game sees the finger settle
                        // at the target.
                        Frames(step < 10 ? 1 : 3);
                    }
                    // a hold is a finger kept still for a second
                    Frames(words[0] == "hold" ? 80 : 2);
                    Release();
                    return true;
                case "pinch":
                    var over = Pixel(Spot(spots[0]));
                    var bounds = Window();
                    var notches = int.Parse(spots[1]);
                    // X buttons 4 and 5 are the wheel up and down: a positive N sends 4, a
                    // negative N sends 5, and 0 sends no clicks.
                    Xdotool($"mousemove {bounds.X + over.X} {bounds.Y + over.Y} click --repeat {Math.Abs(notches)} --delay 50 {(notches > 0 ? 4 : 5)}");
                    Frames(10);
                    Device.WaitIdle();
                    return true;
                case "screenshot":
                    var window = Window();
                    Run("import", $"-window root -crop {window.Width}x{window.Height}+{window.X}+{window.Y} {rest}");
                    return true;
                case null:
                case "screen":
                    return true;
                case "quit":
                    // the app closes: its screens pause (the board saves its notes' places) and end
                    Device.Reset();
                    return false;
                case "tap":
                    var space = rest.LastIndexOf(' ');
                    // A trailing number is always read as the match index: "tap Save 2" is the
                    // second "Save". A view whose text ends in " 3" can't be tapped by its full
                    // text.
                    var n = space > 0 && int.TryParse(rest.Substring(space + 1), out var number) ? number : 0;
                    Device.Tap(Find(n > 0 ? rest.Substring(0, space) : rest, Math.Max(n, 1)));
                    return true;
                case "type":
                    // The view name ends at the first space; the text may hold spaces and may be
                    // empty.
                    var parts = rest.Split(' ', 2);
                    Device.Type((EditText)Find(parts[0]), parts.Length > 1 ? parts[1] : "");
                    return true;
                case "ime":
                    Device.PressImeAction((TextView)Find(rest));
                    return true;
                case "alert":
                    Device.PressAlert(rest);
                    return true;
                case "back":
                    Device.Back();
                    return true;
                case "offline":
                    // Any word other than "on" turns the network back on.
                    Device.Offline = rest == "on";
                    return true;
                default:
                    throw new ArgumentException($"unknown command: {command}");
            }
        }

        /// <summary>The board game of the current screen, or null.</summary>
        public static NotebookGame Game => Device.Run(() => (Device.Current?.FindViewById(Resource.Id.notebook_constraintlayout) is ViewGroup layout
            ? Enumerable.Range(0, layout.ChildCount).Select(layout.GetChildAt).OfType<MonoGameAndroidGameView>().FirstOrDefault()?.Game : null) as NotebookGame);

        /// <summary>The notes on the board: name, where in the game window, selection.</summary>
        public static List<(string Name, Vector2 Position, SelectionState Selection)> Notes => Device.Run(() =>
        {
            var board = Game?.ScreenManager.FindScreens<BoardView>().FirstOrDefault();
            // Boid positions are in board space; the camera matrix turns them into game-window
            // pixels, the same space Spot and Press use.
            return board == null ? new List<(string, Vector2, SelectionState)>() : board.Flocks.SelectMany(f => f.Flock.Boids).OfType<NoteBoid>()
                .Select(b => (b.ViewModel.Name, Vector2.Transform(b.Position, board.GetCameraMatrix()), b.ViewModel.Selection)).ToList();
        });

        /// <summary>The screen as Device.Describe() prints it, and the board if it shows one: its notes, where they are in
        /// the game window, and its connections.</summary>
        public static string Screen()
        {
            var screen = new StringBuilder(Device.Describe());
            var viewModel = Device.Run(() => Game?.ViewModel);
            if (viewModel == null)
                return screen.ToString();
            var window = Window();
            screen.Append($"board: window {window.Width}x{window.Height} at {window.X},{window.Y}, {(viewModel.Notebook?.ManualCamera == true ? "manual" : "auto")} camera\n");
            foreach (var note in Notes.OrderBy(n => n.Name))
                screen.Append($"  note \"{note.Name}\" at {Spot(note.Position)}{Selected(note.Selection)}\n");
            string Name(string note) => viewModel.Notes.FirstOrDefault(n => n.Id == note)?.Name;
            return screen.Append(Device.Run(() => string.Concat(viewModel.Connections.Select(c =>
                $"  connection \"{c.Name}\": {Name(c.Note1Id)} - {Name(c.Note2Id)}{Selected(c.Selection)}\n")))).ToString();
        }

        static string Selected(SelectionState selection) =>
            selection == SelectionState.Primary ? " selected" : selection == SelectionState.Secondary ? " highlighted" : selection == SelectionState.Unselectable ? " unavailable" : "";

        static string Spot(Vector2 position) => $"{Pixel(position).X},{Pixel(position).Y}";

        /// <summary>A note's place in the game window, or x,y.</summary>
        static Vector2 Spot(string spot)
        {
            var xy = spot.Split(',');
            if (xy.Length == 2 && float.TryParse(xy[0], out var x) && float.TryParse(xy[1], out var y))
                return new Vector2(x, y);
            var notes = Notes.Where(n => n.Name == spot).ToList();
            // Two notes with the same name throw just as a missing one does.
            return notes.Count == 1 ? notes[0].Position : throw new ArgumentException($"no note '{spot}' on the board");
        }

        /// <summary>The board's game window on the X display.</summary>
        static Rectangle Window() => Device.Run(() => Game?.Window.ClientBounds) ?? throw new InvalidOperationException("no board on the screen");

        static Point Pixel(Vector2 spot) => new Point((int)Math.Round(spot.X), (int)Math.Round(spot.Y));

        /// <summary>The finger goes down at a spot of the game window; where, in the window's pixels.</summary>
        static Point Press(Vector2 spot)
        {
            var window = Window();
            var pixel = Pixel(spot);
            // The mouse moves in absolute screen pixels, but the returned point is relative to the
            // window; drag's relative moves start from it.
            Xdotool($"mousemove {window.X + pixel.X} {window.Y + pixel.Y} mousedown 1");
            Frames(3);
            return pixel;
        }

        static void Release(int frames = 3)
        {
            Xdotool("mouseup 1");
            Frames(frames);
            Device.WaitIdle();
        }

        static void Xdotool(string arguments) => Run("xdotool", arguments);

        static void Run(string tool, string arguments)
        {
            using var process = Process.Start(new ProcessStartInfo(tool, arguments) { RedirectStandardError = true });
            // Standard error is read to its end before waiting for exit, so a tool that writes a
            // lot can't stall on a full pipe.
            var error = process.StandardError.ReadToEnd();
            process.WaitForExit();
            if (process.ExitCode != 0)
                throw new InvalidOperationException($"{tool} {arguments}: {error.Trim()}");
        }

        /// <summary>Waits until the game ran that many frames more.</summary>
        static void Frames(int count)
        {
            var until = GameThread.Frames + count;
            // After ten seconds this returns even if the game ran fewer frames.
            SpinWait.SpinUntil(() => GameThread.Frames >= until, 10000);
        }

        static Android.Views.View Find(string name, int n = 1) =>
            Device.Find(name, n - 1) ?? throw new ArgumentException($"no view '{name}'{(n > 1 ? $" #{n}" : "")} on the screen");
    }
}
