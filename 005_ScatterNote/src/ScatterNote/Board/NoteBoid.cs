/*
 * A flocking boid that draws one note card and follows its reactive model. The constructor binds
 * the model's color string to the background and text colors, and subscribes to Selection and
 * Name. Those changes feed the selection state machine and the wrapped title lines. Update
 * advances base steering, the selection timer and any flick, whose temporary behavior decays until
 * it is removed. DrawNote reads the state machine each frame to scale and fade the card, the title
 * and the optional sequence number. CheckDrag and CheckDrop together move the note while a drag is
 * active.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using FlockBuddy;
using FlockBuddy.Interfaces;
using FlockBuddy.SteeringBehaviors;
using FontBuddyLib;
using GameTimer;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using MobileCore.Core.Container;
using MobileCore.Core.Services.Interfaces;
using MobileCore.Data;
using ReactiveUI;
using ScatterNote.Board.Constants;
using ScatterNote.Board.Converters;
using ScatterNote.Data.ReactiveModels;

namespace ScatterNote.Board
{
	public class NoteBoid : Boid, INotifyPropertyChanged, IViewFor<NoteReactiveModel>
	{
		/// <summary>
		/// Starting weight of a flick. Update subtracts 1.5 per second, so a flick lasts about 1.0
		/// / 1.5 ≈ 0.67 seconds.
		/// </summary>
		private const float flickBehaviorWeight = 1.0f;
		private IFontBuddy font;
		private NoteReactiveModel viewModel;

		protected IErrorService errorService => DependencyContainer.Get<IErrorService>();

		public bool CurrentlyDragging { get; set; } = false;

		private Direction FlickBehavior { get; set; }
		private SelectionStateMachine SelectionStateMachine { get; set; }

		public Color BackgroundColor { get; set; }
		public Color TextColor { get; set; }
		public IFontBuddy Font
		{
			get => font;
			set
			{
				font = value;
				// Line height is the measured height of sample text plus 10 percent spacing. The
				// setter then re-wraps the current name, so ViewModel must already be set.
				LineHeight = Font.MeasureString("ABCxyz").Y * 1.1f;
				UpdateTitle(ViewModel.Name);
			}
		}
		public IFontBuddy SequenceFont { get; set; }

		private float TextScale { get; set; }
		private float LineHeight { get; set; }

		/// <inheritdoc />
		public event PropertyChangedEventHandler PropertyChanged;
		private void NotifyPropertyChanged([CallerMemberName] string propertyName = null)
		{
			PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
		}

		public NoteReactiveModel ViewModel
		{
			get => viewModel;
			set
			{
				if (viewModel != value)
				{
					viewModel = value;
					NotifyPropertyChanged(nameof(ViewModel));
				}
			}
		}

		object IViewFor.ViewModel
		{
			get => viewModel;
			set => ViewModel = (NoteReactiveModel)value;
		}

		private List<string> TitleText { get; set; } = new List<string>();

		public NoteBoid(IFlock owner, Vector2 position, Vector2 heading, float speed, float radius) : base(owner, position, heading, speed, radius)
		{
			CurrentlyDragging = false;
			this.SelectionStateMachine = new SelectionStateMachine();

			// color
			this.OneWayBind(ViewModel, vm => vm.Color, v => v.BackgroundColor, null, new MonoGameColorConverter());
			// textcolor
			this.OneWayBind(ViewModel, vm => vm.Color, v => v.TextColor, null, new NoteTitleConverter());

			// selection
			this.WhenAnyValue(x => x.ViewModel.Selection)
				.Subscribe(x =>
				{
					// Each Selection change restarts the state machine's transition timer, so size
					// and color animate away from the previous state.
					UpdateSelection(x);
				});

			// title
			this.WhenAnyValue(x => x.ViewModel.Name)
				.Subscribe(x =>
				{
					// Re-wraps the title on every rename. This does nothing until Font is
					// assigned.
					UpdateTitle(x);
				});
		}

		public override void Update(GameClock time)
		{
			base.Update(time);
			this.SelectionStateMachine.Update(time);

			if (this.FlickBehavior != null)
			{
				this.FlickBehavior.Weight -= 1.5f * time.TimeDelta;
				// MaxSpeed loses three times its excess over the normal cap per second, but never
				// drops below that cap. Example with a cap of 200: MaxSpeed 500 and a delta of 0.1
				// s give 500 - 300 * 0.3 = 410.
				this.MaxSpeed = MathHelper.Max(GlobalConstants.BoidMaxSpeed, this.MaxSpeed - (this.MaxSpeed - GlobalConstants.BoidMaxSpeed) * (3f * time.TimeDelta));
				if (this.FlickBehavior.Weight <= 0.0f)
				{
					// Once the weight is spent, the speed cap is reset and the flick behavior is
					// detached, so ordinary steering takes over.
					this.MaxSpeed = GlobalConstants.BoidMaxSpeed;
					RemoveBehavior(this.FlickBehavior);
					this.FlickBehavior = null;
				}
			}
		}

		public void Flick(Vector2 direction, float flickStrength)
		{
			// A zero direction is ignored, since normalizing it for the heading would divide by
			// zero.
			if (direction == Vector2.Zero)
			{
				return;
			}
			
			if (this.FlickBehavior != null)
			{
				// A new flick replaces a running one instead of stacking two direction behaviors.
				RemoveBehavior(this.FlickBehavior);
			}
			this.FlickBehavior = new Direction(this) { SteeringDirection = direction, Weight = flickBehaviorWeight };
			this.MaxSpeed = flickStrength;
			// Speed and heading jump to the flick immediately. Update then decays the weight and
			// the cap.
			this.Speed = this.MaxSpeed;
			this.Heading = Vector2.Normalize(direction);
			this.AddBehavior(FlickBehavior);
		}

		public void DrawNote(Texture2D notecardTexture, SpriteBatch spriteBatch, GameClock clock)
		{
			try
			{
				// Card scale factor: it blends between the per-state constants while the selection
				// timer runs, and is 1 when unselected.
				var selectionScale = SelectionStateMachine.LerpValue(GlobalConstants.NotePrimarySelectedScale, GlobalConstants.NoteSecondarySelectedScale, GlobalConstants.NoteUnselectableScale, 1);
				var radius = Radius * selectionScale;
				var diameter = radius * 2;
				var fudgedWidth = radius * 1.5f;

				// Only the unselectable state lowers alpha and halves RGB; primary and secondary
				// keep full color.
				var finalAlpha = SelectionStateMachine.LerpValue(1, 1, BoardColorConstants.UnselectableAlpha, 1);
				var colorValue = SelectionStateMachine.LerpValue(1, 1, 0.5f, 1);
				// Bytes become 0..1 floats so they can be dimmed. Example: R = 200 with a factor
				// of 0.5 gives 200 / 255 * 0.5 ≈ 0.39.
				var backgroundColor = new Color(BackgroundColor.R / 255.0f * colorValue, BackgroundColor.G / 255.0f * colorValue, BackgroundColor.B / 255.0f * colorValue, finalAlpha);
				var textColor = new Color(TextColor.R / 255.0f * colorValue, TextColor.G / 255.0f * colorValue, TextColor.B / 255.0f * colorValue, finalAlpha);
				// The card is 4 radii wide and 3 tall, with Position at its center. Example: r =
				// 50 gives a 200x150 rectangle whose top-left corner is (X-100, Y-75).
				var noteRectangle = new Rectangle(new Point((int)(Position.X - diameter), (int)(Position.Y - fudgedWidth)), new Point((int)(radius * 4), (int)(radius * 3)));
				spriteBatch.Draw(notecardTexture, noteRectangle, backgroundColor);

				// draw title, if possible
				var titleScale = selectionScale * TextScale * LineHeight;
				var titleStartingPoint = Vector2.Zero;
				// A single line sits half a radius above center. Multi-line titles are centered by
				// half their total height.
				if (TitleText.Count <= 1)
				{
					titleStartingPoint = new Vector2(Position.X, Position.Y - radius * 0.5f);
				}
				else
				{
					// Example: 3 lines with a titleScale of 20 span 60, so drawing starts 30 above
					// center.
					var titleHeight = titleScale * TitleText.Count;
					titleStartingPoint = new Vector2(Position.X, Position.Y - titleHeight * 0.5f);
				}

				for (var lineIndex = 0; lineIndex < TitleText.Count; lineIndex++)
				{
					Font.Write(TitleText[lineIndex], titleStartingPoint, Justify.Center, (selectionScale * TextScale), textColor, spriteBatch, clock);
					// Steps by the scaled line height, not by each line's measured size, so lines
					// are evenly spaced.
					titleStartingPoint.Y += titleScale;
				}

				if (ViewModel.SequenceNumber != null)
				{
					var seqText = ViewModel.SequenceNumber.Value.ToString();
					var seqTextMeasurements = SequenceFont.MeasureString(seqText);

					var seqScale = selectionScale * TextScale;
					// The sequence number is centered on the card's top edge, raised by 40 percent
					// of its scaled text height.
					var seqStartingPoint = new Vector2(noteRectangle.Center.X, noteRectangle.Top - seqTextMeasurements.Y * 0.4f * seqScale);
					SequenceFont.Write(seqText, seqStartingPoint, Justify.Center, seqScale, Color.White, spriteBatch, clock);
				}
			}
			catch (Exception e)
			{
				// Errors are reported and swallowed so one note cannot abort the whole draw pass.
				this.errorService.ReportError(e);
			}
		}

		/// <summary>
		/// Returns true while this note is dragged. A drag starts only if the start point lies
		/// within the squared radius times radiusMultiplier; a multiplier of 4 means twice the
		/// radius. After that, the note follows the current point at any distance until CheckDrop.
		/// </summary>
		public bool CheckDrag(Vector2 dragStartPosition, Vector2 dragCurrentPosition, float radiusMultiplier)
		{
			var dragging = false;
			if (CurrentlyDragging)
			{
				dragging = true;
				DragOperation(dragCurrentPosition);
			}
			else
			{
				dragging = (dragStartPosition - Position).LengthSquared() < Radius * Radius * radiusMultiplier;
				if (dragging)
				{
					if (!CurrentlyDragging)
					{
						CurrentlyDragging = true;
					}

					DragOperation(dragCurrentPosition);
				}
			}

			return dragging;
		}

		private void DragOperation(Vector2 dragCurrentPosition)
		{
			Position = dragCurrentPosition;
		}

		public bool CheckDrop(Vector2 dropPosition)
		{
			// Ends a drag by placing the note at the drop point. Returns false if no drag was
			// active.
			if (CurrentlyDragging)
			{
				CurrentlyDragging = false;
				Position = dropPosition;
				return true;
			}
			return false;
		}

		public void UpdateSelection(SelectionState selection)
		{
			// The enum value is sent as the message; the machine's table moves to the state with
			// the same value.
			this.SelectionStateMachine.SendStateMessage((int)selection);
		}

		public void UpdateTitle(string title)
		{
			try
			{
				if (Font == null)
				{
					return;
				}

				TitleText.Clear();

				// The width limit scales with the note radius. When NeedsToShrink reports the
				// title too wide at scale 1, it is broken into lines at scale 1. Otherwise it
				// stays one line, scaled to fit and clamped between the font's min and max scale.
				var maxWidth = Radius * GlobalConstants.NoteLineWidthScale;
				if (Font.NeedsToShrink(title, 1.0f, (int)maxWidth))
				{
					TitleText.AddRange(Font.BreakTextIntoList(title, (int)maxWidth));
					TextScale = 1.0f;
				}
				else
				{
					var scale = Font.ScaleToFit(title, (int)maxWidth);
					TextScale = Math.Min(GlobalConstants.NoteFontMaxScale, Math.Max(scale, GlobalConstants.NoteFontMinScale));
					TitleText.Add(title);
				}
			}
			catch (Exception e)
			{
				this.errorService.ReportError(e);
			}
		}

		public override string ToString()
		{
			return ViewModel.Name + ", " + CurrentlyDragging;
		}
	}
}
