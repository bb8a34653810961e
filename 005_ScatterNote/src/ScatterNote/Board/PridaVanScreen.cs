/*
 * Runs a board of note cards that move as boids. It loads the fonts, texture, camera and two
 * spatial partitions, updates note connections each frame, and draws connection lines and labels
 * beneath the notecards. Touch input goes through CheckClick, CheckHold, CheckDrag, CheckDrop and
 * CheckPinch. These share the isDragging and IsPinched flags and each boid's CurrentlyDragging
 * flag to decide whether a gesture selects, drags or links notes, or pans and zooms the camera.
 * Screen points become game points by undoing the camera translation and scale. Subclasses supply
 * selection, navigation, quickview and adding or removing connections.
 */
using CameraBuddy;
using CellSpacePartitionLib;
using FlockBuddy;
using FlockBuddy.Interfaces;
using FlockBuddy.SteeringBehaviors;
using FlockBuddyWidgets;
using FontBuddyLib;
using GameTimer;
using InputHelper;
using MatrixExtensions;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using MobileCore.Core.Container;
using MobileCore.Core.Services.Interfaces;
using MobileCore.Data.Interfaces;
using MenuBuddy;
using ResolutionBuddy;
using ScatterNote.Board.Constants;
using ScatterNote.Data.Interfaces;
using ScatterNote.Data.ReactiveModels;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using TouchScreenBuddy;

namespace ScatterNote.Board
{
    public abstract class PridaVanScreen : DisplayScreen, IPinchable, IHoldable
    {
        #region Protected Variables

        protected IErrorService errorService
        {
            get
            {
                return DependencyContainer.Get<IErrorService>();
            }
        }

        protected GameClock clock { get; set; }

        /// <summary>
        /// Assigned as the note flock's cell space in LoadContent.
        /// </summary>
        protected CellSpacePartition<IMover> NoteCellSpace;

        /// <summary>
        /// Holds note connections for hit-testing; Update re-registers every connection each frame
        /// and FindConnectionAtPosition queries it for taps.
        /// </summary>
        protected CellSpacePartition<NoteConnection> ConnectionCellSpace;

        protected Camera Camera { get; set; }

        protected ITouchManager touchManager;

        /// <summary>
        /// Set once a gesture becomes a camera pan, or after a hold has linked or unlinked notes.
        /// While it is set, drags don't grab notes and drops aren't offered to notes. CheckDrop and
        /// CheckPinch clear it.
        /// </summary>
        protected bool isDragging;

        protected Texture2D notecardTexture;

        protected FontBuddyPlus CardTitleFont { get; set; }

        protected FontBuddyPlusStroked ConnectionTitleFont { get; set; }

        protected IFontBuddy SequenceFont { get; set; }

        /// <summary>
        /// Created empty in LoadContent; Update and Draw iterate it every frame, and CheckHold
        /// searches it for an existing link between two notes.
        /// </summary>
        protected List<NoteConnection> Connections { get; set; }

        #endregion

        #region Events

        public event EventHandler<PinchEventArgs> OnPinch;

        public event EventHandler<HoldEventArgs> OnHold;

        #endregion

        #region Properties

        /// <summary>
        /// Scales hit-test radii with zoom but yields 5 at scale 1 or below: scale 0.5 or 1 gives
        /// 5, scale 2 gives 2.6 and scale 4 gives 5.2.
        /// </summary>
        protected float RadiusMultiplier
        {
            get
            {
                if (Camera.Scale <= 1)
                {
                    return 5f;
                }
                return Camera.Scale * 1.3f;
            }
        }

        protected virtual ISelectable SelectedItem { get; }

        #endregion

        #region Abstract Methods
        
        protected abstract void SetManualCamera();

        protected abstract void SetSelectedItem(IBoardItem selectedItem);
                
        protected abstract ISelectable GetSelectedItem();

        protected abstract void HideQuickview();

        protected abstract void NavigateToSelectedItem();

        /// <summary>
        /// CheckHold calls this when a dragged note is held over another note that has no
        /// connection to it, and calls RemoveConnection when one exists.
        /// </summary>
        protected abstract void AddConnection(NoteBoid first, NoteBoid second);

        protected abstract void RemoveConnection(NoteConnection connection);

        #endregion

        #region IPinchable

        public bool Pinchable { get; set; }

        public bool IsPinched { get; set; }

        #endregion

        #region IHoldable

        public bool Holdable { get; set; }

        public bool IsHeld { get; set; }

        #endregion

        #region IBackground

        public bool IsBrightBackground { get; set; }

        #endregion

        #region Constructor

        public PridaVanScreen(List<FlockManager> flocks) : base(flocks)
        {
        }
        #endregion

        public override async Task LoadContent()
        {
            await base.LoadContent();

            // All setup runs in one try block, so an exception is reported through the error
            // service instead of rethrown, and the steps after the failing one are skipped.
            try
            {
                touchManager = ScreenManager.Game.Services.GetService<ITouchManager>();
                if (touchManager != null)
                {
                    // Only applied when a touch manager service is registered; loading continues
                    // without one.
                    touchManager.FlickMinLength = 1500f;
                }

                DrawDebugCells = false;
                DrawDebugBoids = false;

                // Must exist before the first Update or Draw, both of which iterate it.
                Connections = new List<NoteConnection>();

                NoteFlock flock = new NoteFlock();
                // The note flock manager is added to Flocks, so every Flocks loop in this class
                // also visits these notes, and Center reads from it, which is why the camera
                // points come later.
                FlockManager = new NoteFlockManager(flock);
                Flocks.Add(FlockManager);

                // Both partitions are built with the same arguments; only the note partition is
                // attached to the flock, while the connection partition is kept current by Update.
                NoteCellSpace = new CellSpacePartition<IMover>(Vector2.Zero, 256, 16, 32);
                FlockManager.Flock.CellSpace = NoteCellSpace;
                ConnectionCellSpace = new CellSpacePartition<NoteConnection>(Vector2.Zero, 256, 16, 32);

                // Update advances this clock, and both the connections and the camera read it.
                clock = new GameClock();

                // Setup the camera.
                Camera = new Camera
                {
                    IgnoreWorldBoundary = true
                };
                Camera.MaxAutoScale = GlobalConstants.MaxAutoScale;
                Camera.MinAutoScale = GlobalConstants.MinAutoScale;
                Camera.MaxManualScale = GlobalConstants.MaxManualScale;
                Camera.MinManualScale = GlobalConstants.MinManualScale;
                Camera.ScaleSpeed = GlobalConstants.ScaleSpeed;
                Camera.PanSpeed = GlobalConstants.PanSpeed;

                CardTitleFont = new FontBuddyPlus();
                CardTitleFont.LoadContent(Content, StyleSheet.SmallFontResource, true, GlobalConstants.FontSize);

                ConnectionTitleFont = new FontBuddyPlusStroked(1);
                ConnectionTitleFont.LoadContent(Content, StyleSheet.SmallFontResource, true, GlobalConstants.FontSize);

                // Sequence text gets its own larger font with a thicker stroke and no extra script
                // font.
                SequenceFont = new FontBuddyPlusStroked(2);
                SequenceFont.LoadContent(Content, StyleSheet.SmallFontResource, true, 128);

                // Korean and Japanese cultures add a matching Noto Sans font at size 24 to the
                // card and connection fonts; every other culture keeps only the small style-sheet
                // font.
                CultureInfo culture = System.Globalization.CultureInfo.CurrentCulture;
                switch (culture.Name)
                {
                    case "ko-KR":
                        CardTitleFont.AddFont(Content, @"Fonts/NotoSansKR-Regular", 24);
                        ConnectionTitleFont.AddFont(Content, @"Fonts/NotoSansKR-Regular", 24);
                        break;
                    case "ja-JP":
                        CardTitleFont.AddFont(Content, @"Fonts/NotoSansJP-Regular", 24);
                        ConnectionTitleFont.AddFont(Content, @"Fonts/NotoSansJP-Regular", 24);
                        break;
                }

                notecardTexture = Content.Load<Texture2D>(@"Notecard");

                // Boid bounds go in first, then the flock center and two corners 512 units off on
                // each axis, so the points given to the camera span at least a 1024-unit square
                // around the center before ForceToScreen.
                AddToCamera();

                Camera.AddPoint(Center);
                Camera.AddPoint(new Vector2(Center.X - 1024 / 2, Center.Y - 1024 / 2));
                Camera.AddPoint(new Vector2(Center.X + 1024 / 2, Center.Y + 1024 / 2));

                Camera.ForceToScreen();
            }
            catch (Exception ex)
            {
                errorService.ReportError(ex);
            }
        }

        public override void UnloadContent()
        {
            base.UnloadContent();
            // Null-conditional disposal lets unloading run even if LoadContent failed before the
            // fonts were made, and clearing them makes a second unload do nothing.
            CardTitleFont?.Dispose();
            CardTitleFont = null;
            ConnectionTitleFont?.Dispose();
            ConnectionTitleFont = null;
            SequenceFont?.Dispose();
            SequenceFont = null;
        }

        public override void Update(GameTime gameTime, bool otherWindowHasFocus, bool covered)
        {
            base.Update(gameTime, otherWindowHasFocus, covered);
            // The clock is advanced before the connections update so each connection sees this
            // frame's time.
            clock.Update(gameTime);

            foreach (NoteConnection connector in Connections)
            {
                connector.Update(clock);
                // Re-registering each connection after its update keeps FindConnectionAtPosition
                // matching the connection's current state.
                ConnectionCellSpace.Update(connector);
            }
        }

        public override void Draw(GameTime gameTime)
        {
            base.Draw(gameTime);
            // The camera uses the same clock, which only Update advances.
            Camera.Update(clock);

            // Camera points are gathered and drawing is done under the base class's _lock, and the
            // notes' current bounds are given to the camera every frame.
            lock (_lock)
            {
                AddToCamera();

                Camera.BeginScene(false);

                // Lines and text boxes
                SpriteBatchBegin(GetCameraMatrix(), BlendState.NonPremultiplied);
                // Lines and labels share one non-premultiplied batch drawn before the notecards,
                // so the cards end up on top of the lines.
                foreach (NoteConnection connection in Connections)
                {
                    connection.DrawLine(Primitive);
                }

                Primitive.Thickness = 1f;
                foreach (NoteConnection connection in Connections)
                {
                    connection.DrawText(this, ScreenManager.SpriteBatch, Time);
                }
                SpriteBatchEnd();

                // Notecards
                SpriteBatchBegin(GetCameraMatrix(), BlendState.AlphaBlend);
                // Notecards use a second, alpha-blended batch; any flock manager that isn't a
                // NoteFlockManager is skipped by the null-conditional call.
                foreach (FlockManager flockManager in base.Flocks)
                {
                    NoteFlockManager manager = flockManager as NoteFlockManager;
                    manager?.DrawNotes(notecardTexture, ScreenManager.SpriteBatch, Time);
                }
                SpriteBatchEnd();
            }
        }

        protected void AddToCamera()
        {
            foreach (FlockManager flock in Flocks)
            {
                foreach (IMover boid in flock.Flock.Boids)
                {
                    // Adds opposite corners of a box three radii out from each boid: a radius-10
                    // boid at (100, 200) adds (70, 170) and (130, 230).
                    float r = boid.Radius * 3f;
                    Camera.AddPoint(new Vector2(boid.Position.X - r, boid.Position.Y - r));
                    Camera.AddPoint(new Vector2(boid.Position.X + r, boid.Position.Y + r));
                }
            }
        }

        public override void SpriteBatchBegin(Matrix matrix, BlendState blendState, SpriteSortMode sortMode = SpriteSortMode.Deferred)
        {
            // Every batch uses the given matrix, no culling and the caller's sort mode, which
            // defaults to deferred.
            ScreenManager.SpriteBatch.Begin(sortMode, blendState, null, null, RasterizerState.CullNone, null, matrix);
        }

        public void SpriteBatchEnd()
        {
            ScreenManager.SpriteBatchEnd();
        }

        public Matrix GetCameraMatrix()
        {
            // Under XNA's row-vector order, a point is moved by the camera first and then mapped
            // from virtual to screen resolution.
            return Camera.TranslationMatrix * Resolution.TransformationMatrix();
        }

        #region Position Conversions

        public Vector2 ScreenToGameCoord(Vector2 screenCoord)
        {
            Matrix trans = Matrix.CreateTranslation(-Camera.TranslationMatrix.Translation.X,
                -Camera.TranslationMatrix.Translation.Y, 0);

            Matrix scale = Matrix.CreateScale(1 / Camera.Scale, 1 / Camera.Scale, 1);

            Matrix matrix = trans * scale;

            // Undoes GetCameraMatrix: the screen point is converted to virtual resolution, then
            // the camera translation is removed and the result divided by scale. With translation
            // (-100, 0) and scale 2, virtual point (300, 400) becomes (400, 400) and then (200,
            // 200).
            return matrix.Multiply(Resolution.ScreenToGameCoord(screenCoord));
        }

        /// <summary>
        /// Same as ScreenToGameCoord without the resolution step, so its input is taken as already
        /// in virtual-resolution coordinates; every gesture handler here uses this one.
        /// </summary>
        public Vector2 MouseToGameCoord(Vector2 mouseCoord)
        {
            Matrix trans = Matrix.CreateTranslation(-Camera.TranslationMatrix.Translation.X,
                -Camera.TranslationMatrix.Translation.Y, 0);

            Matrix scale = Matrix.CreateScale(1 / Camera.Scale, 1 / Camera.Scale, 1);

            Matrix matrix = trans * scale;

            return matrix.Multiply(mouseCoord);
        }

        public Vector2 Center
        {
            get
            {
                // Reads the note flock manager, so this only works once LoadContent has created
                // it.
                return FlockManager.Center;
            }
        }

        protected NoteFlockManager FlockManager { get; set; }

        #endregion

        #region Overridden Methods

        public override bool CheckClick(ClickEventArgs click)
        {
            // Widgets in the base screen get the click first; only clicks they leave unhandled
            // reach the board.
            if (base.CheckClick(click))
            {
                return true;
            }

            Vector2 dropPos = MouseToGameCoord(click.Position);

            foreach (FlockManager flockManager in Flocks)
            {
                // The connection search doesn't depend on the flock, so it gives the same result
                // on every pass, and the first flock with any hit ends the loop.
                NoteBoid noteBoid = flockManager.Flock.FindBoidAtPosition(dropPos, flockManager.BoidRadius * RadiusMultiplier)
                    as NoteBoid;
                NoteConnection connection = FindConnectionAtPosition(dropPos);

                if (noteBoid != null && connection != null)
                {
                    float noteBoidDistance = DistanceSquared(dropPos, noteBoid);
                    float conDistance = DistanceSquared(dropPos, connection);

                    // When a tap hits both a note and a connection, the nearer one by squared
                    // distance wins and ties go to the connection: a note at 25 and a connection
                    // at 16 keeps the connection.
                    if (noteBoidDistance < conDistance)
                    {
                        connection = null;
                    }
                    else
                    {
                        noteBoid = null;
                    }
                }

                if (noteBoid != null)
                {
                    // A tap on a note still marked as dragged is first handled as a drop at the
                    // tap point.
                    if (noteBoid.CurrentlyDragging)
                    {
                        CheckDrop(new DropEventArgs(click.Position, click.Position, MouseButton.LeftButton));
                    }

                    // A single tap on the already selected note deselects it; any other tap
                    // selects it, and a double tap always selects before navigating.
                    if (!click.DoubleClick && GetSelectedItem() == noteBoid.ViewModel)
                    {
                        SetSelectedItem(null);
                    }
                    else
                    {
                        SetSelectedItem(noteBoid.ViewModel);
                    }

                    if (click.DoubleClick)
                    {
                        NavigateToSelectedItem();
                    }
                    return true;
                }
                else if (connection != null)
                {
                    // Connections follow the same toggle-and-navigate rules as notes.
                    IBoardItem selectedItem = connection?.ViewModel;
                    if (!click.DoubleClick && GetSelectedItem() == selectedItem)
                    {
                        SetSelectedItem(null);
                    }
                    else
                    {
                        SetSelectedItem(selectedItem);
                    }

                    if (click.DoubleClick)
                    {
                        NavigateToSelectedItem();
                    }
                    return true;
                }
            }

            // If no flock has a hit, the selection is cleared and the click is left unhandled.
            SetSelectedItem(null);
            return false;
        }

        public bool CheckHold(HoldEventArgs hold)
        {
            // Holds are ignored while a pan or an earlier hold owns the gesture.
            if (!isDragging)
            {
                Vector2 holdPos = MouseToGameCoord(hold.Position);

                foreach (FlockManager flockManager in Flocks)
                {
                    // Only NoteBoids within the scaled radius count; if several match, the last
                    // dragged one and the last non-dragged one seen are used.
                    IEnumerable<NoteBoid> noteBoids = flockManager.Flock.FindBoidsAtPosition(holdPos, flockManager.BoidRadius * RadiusMultiplier).OfType<NoteBoid>();
                    NoteBoid dragged = null;
                    NoteBoid dropped = null;

                    foreach (NoteBoid boid in noteBoids)
                    {
                        // If the boid is currently being dragged, it's dragged. Otherwise it's the dropped.
                        if (boid.CurrentlyDragging)
                        {
                            dragged = boid;
                        }
                        else
                        {
                            dropped = boid;
                        }
                    }

                    // Holding a dragged note over another toggles the link between them: an
                    // existing connection for the pair is removed, otherwise a new one is added.
                    if (dragged != null && dropped != null)
                    {
                        NoteConnection existingConnection = Connections.FirstOrDefault(x => x.ContainsNote(dragged) && x.ContainsNote(dropped));
                        NoteFlock flock = flockManager.Flock as NoteFlock;
                        // Simulation resumes and the note is released; setting isDragging keeps
                        // the rest of this gesture from grabbing or dropping notes until CheckDrop
                        // clears it.
                        flock.SimulationEnabled = true;
                        dragged.CurrentlyDragging = false;
                        isDragging = true;

                        if (existingConnection == null)
                        {
                            AddConnection(dragged, dropped);
                        }
                        else
                        {
                            RemoveConnection(existingConnection);
                        }
                    }
                }
            }

            // Always returns false, even after a connection was added or removed.
            return false;
        }

        /// <summary>
        /// This is called when the user has started but not completed (finger still on the screen) a drag motion.
        /// </summary>
        /// <param name="drag">The details of the drag event that just happened.</param>
        public override bool CheckDrag(DragEventArgs drag)
        {
            // Drags the base screen consumed, and drags during a pinch, return before any note
            // moves or the camera pans.
            if (base.CheckDrag(drag) || IsPinched)
            {
                return true;
            }

            HideQuickview();

            // Once isDragging is set, the rest of the gesture pans the camera without offering the
            // drag to notes.
            if (!isDragging)
            {
                Vector2 gameDragStart = MouseToGameCoord(drag.Start);
                Vector2 gameDragCurrent = MouseToGameCoord(drag.Current);
                bool foundDraggedBoid = false;

                // find out if the draggee was formerly identified as being dragged (meaning it was near the cursor when the drag motion began)
                foreach (FlockManager flockManager in Flocks)
                {
                    foreach (IMover iboid in flockManager.Flock.Boids)
                    {
                        NoteBoid boid = iboid as NoteBoid;
                        // The first pass offers the drag only to notes already marked as dragged,
                        // so a note already being dragged is preferred over any other note.
                        if (boid.CurrentlyDragging && CheckForBoidDragEvent(flockManager.Flock, boid, drag, gameDragStart, gameDragCurrent))
                        {
                            return true;
                        }
                    }
                }

                // The second pass runs whenever the first found no taker and lets any note near
                // the drag claim it.
                if (!foundDraggedBoid)
                {
                    // no boid found. let's see if there's a boid near the start of the drag, lock onto it if there is.
                    foreach (FlockManager flockManager in Flocks)
                    {
                        foreach (IMover boid in flockManager.Flock.Boids)
                        {
                            if (CheckForBoidDragEvent(flockManager.Flock, boid as NoteBoid, drag, gameDragStart, gameDragCurrent))
                            {
                                return true;
                            }
                        }
                    }
                }
            }

            // No note took the drag, so it becomes a pan: the offset moves by minus the delta
            // divided by scale, so a delta of (30, 0) at scale 2 shifts it by (-15, 0).
            isDragging = true;
            Camera.ManualOffset -= drag.Delta / Camera.Scale;
            SetManualCamera();

            return true;
        }

        private bool CheckForBoidDragEvent(IFlock flock, NoteBoid boid, DragEventArgs drag, Vector2 dragStart, Vector2 dragCurrent)
        {
            // The drag radius is twice RadiusMultiplier. While a note is dragged outside the
            // title-safe area, the camera edge-scrolls 3 units divided by scale per drag event, on
            // one axis per call, checking vertical before horizontal.
            if (boid.CheckDrag(dragStart, dragCurrent, RadiusMultiplier * 2))
            {
                // If the current location is outside of the title safe area, move the camera.
                if (Resolution.TitleSafeArea.Top > drag.Current.Y)
                {
                    Camera.ManualOffset -= new Vector2(0, 3f) / Camera.Scale;
                }
                else if (Resolution.TitleSafeArea.Bottom < drag.Current.Y)
                {
                    Camera.ManualOffset += new Vector2(0, 3f) / Camera.Scale;
                }
                else if (Resolution.TitleSafeArea.Left > drag.Current.X)
                {
                    Camera.ManualOffset -= new Vector2(3f, 0) / Camera.Scale;
                }
                else if (Resolution.TitleSafeArea.Right < drag.Current.X)
                {
                    Camera.ManualOffset += new Vector2(3f, 0) / Camera.Scale;
                }

                NoteFlock noteFlock = flock as NoteFlock;
                // The note flock's simulation stays paused while a note is dragged; CheckDrop and
                // CheckHold turn it back on.
                noteFlock.SimulationEnabled = false;

                SetManualCamera();
                return true;
            }

            return false;
        }

        /// <summary>
        /// This is called when the user has completed a drag motion (finger up off of the screen).
        /// </summary>
        /// <param name="drop">The details of the drop event that just happened.</param>
        public override bool CheckDrop(DropEventArgs drop)
        {
            // Drops the base screen consumed, and drops during a pinch, return before simulation
            // resumes or isDragging is reset.
            if (base.CheckDrop(drop) || IsPinched)
            {
                return true;
            }

            // Every note flock resumes simulation on any drop that gets this far.
            foreach (FlockManager flockManager in Flocks)
            {
                NoteFlock noteFlock = flockManager.Flock as NoteFlock;
                noteFlock.SimulationEnabled = true;
            }

            // We're no longer dragging unless we're the dragged boid.
            if (!isDragging)
            {
                // Only a drop that ends a note drag offers the drop point to the notes, and the
                // first one that accepts it ends the search.
                Vector2 dropPos = MouseToGameCoord(drop.Drop);

                foreach (FlockManager flockManager in Flocks)
                {
                    foreach (IMover boid in flockManager.Flock.Boids)
                    {
                        NoteBoid noteBoid = boid as NoteBoid;
                        if (noteBoid.CheckDrop(dropPos))
                        {
                            return true;
                        }
                    }
                }
            }

            // Reached after a pan, after a hold, or when no note accepted the drop; it resets the
            // gesture state for the next touch.
            isDragging = false;
            return false;
        }

        public bool CheckPinch(PinchEventArgs pinch)
        {
            HideQuickview();

            // While a pinch is in progress it zooms, sets IsPinched so drags and drops are cut
            // short, and releases every note; on release it only clears IsPinched.
            if (!pinch.Release)
            {
                Camera.UseManualScale = true;
                // Scale changes by 0.01 per unit of pinch delta: a delta of 20 at scale 1.5
                // requests 1.7.
                Camera.ManualScale = Camera.Scale + 0.01f * pinch.Delta;
                SetManualCamera();

                IsPinched = true;
                isDragging = false;

                foreach (FlockManager flockManager in Flocks)
                {
                    foreach (IMover boid in flockManager.Flock.Boids)
                    {
                        NoteBoid noteBoid = boid as NoteBoid;
                        noteBoid.CurrentlyDragging = false;
                    }
                }
            }
            else
            {
                IsPinched = false;
            }

            // Pinches are always reported as handled.
            return true;
        }

        #endregion

        public NoteConnection FindConnectionAtPosition(Vector2 position)
        {
            // The hit radius grows with RadiusMultiplier; CheckClick treats a null result as no
            // connection hit.
            return ConnectionCellSpace.NearestNeighbor(position, GlobalConstants.ConnectionLineRadius * RadiusMultiplier);
        }

        private float DistanceSquared(Vector2 position, IMovingEntity entity)
        {
            // The squared length avoids a square root but keeps the same ordering, which is all
            // CheckClick's comparison needs.
            return (entity.Position - position).LengthSquared();
        }
    }
}
