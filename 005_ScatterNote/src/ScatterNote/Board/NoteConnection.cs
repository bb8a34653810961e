/*
 * A link between two note boids that steers both of them and draws as a line with an optional
 * label. The constructor adds a ConnectionCohesionBehavior and a ConnectionSeparationBehavior to
 * each note, each built with that note first. Remove takes exactly those four objects off again.
 * Position is the midpoint of the two notes; Update recomputes it each frame, and the label is
 * drawn there. The model's Selection and Name feed a selection state machine and the wrapped label
 * lines, which DrawLine and DrawText read to scale and fade output.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using CellSpacePartitionLib;
using FlockBuddy.Interfaces;
using FontBuddyLib;
using GameTimer;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using MobileCore.Core.Container;
using MobileCore.Core.Services.Interfaces;
using MobileCore.Data;
using PrimitiveBuddy;
using ReactiveUI;
using ScatterNote.Board.Converters;
using ScatterNote.Board.Constants;
using ScatterNote.Data.ReactiveModels;

namespace ScatterNote.Board
{
	public class NoteConnection : INotifyPropertyChanged, IViewFor<ConnectionReactiveModel>, IMovingEntity
	{
		protected IErrorService errorService => DependencyContainer.Get<IErrorService>();

		public NoteBoid Note1 { get; private set; }
		public NoteBoid Note2 { get; private set; }
		/// <summary>
		/// Each behavior instance is kept so Remove can detach the same object it added.
		/// </summary>
		private IBehavior Cohesion1 { get; set; }
		private IBehavior Cohesion2 { get; set; }
		private IBehavior Separation1 { get; set; }
		private IBehavior Separation2 { get; set; }
		public Color BackgroundColor { get; set; }


		private Vector2 _position;
		public Vector2 Position
		{
			get => _position;
			private set
			{
				// Every set moves the previous value into OldPosition, so OldPosition holds the
				// midpoint from the prior Update.
				OldPosition = Position;
				_position = value;
			}
		}

		public Vector2 OldPosition { get; private set; }

		private SelectionStateMachine SelectionStateMachine { get; set; }

		private IFontBuddy font;
		public IFontBuddy Font
		{
			get => font;
			set
			{
				font = value;
				// The setter re-wraps the label from ViewModel.Name, which the constructor has
				// already set.
				LineHeight = Font.MeasureString("ABCxyz").Y * 1.1f;
				UpdateTitle(ViewModel.Name);
			}
		}

		private float TextScale { get; set; }
		private float LineHeight { get; set; }

		/// <inheritdoc />
		public event PropertyChangedEventHandler PropertyChanged;
		private void NotifyPropertyChanged([CallerMemberName] string propertyName = null)
		{
			PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
		}

		private ConnectionReactiveModel viewModel;
		public ConnectionReactiveModel ViewModel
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
			set => ViewModel = (ConnectionReactiveModel)value;
		}

		private List<string> TitleText { get; set; } = new List<string>();

		public NoteConnection(ConnectionReactiveModel connectionModel, NoteBoid note1, NoteBoid note2)
		{
			ViewModel = connectionModel;
			Note1 = note1;
			Note2 = note2;

			// Both positions are set through the field and start at the midpoint. Going through
			// the setter would record a default (0,0) as the old position.
			this._position = CenterPoint();
			this.OldPosition = this._position;
			this.Cohesion1 = new ConnectionCohesionBehavior(Note1, Note2);
			this.Cohesion2 = new ConnectionCohesionBehavior(Note2, Note1);
			this.Separation1 = new ConnectionSeparationBehavior(Note1, Note2);
			this.Separation2 = new ConnectionSeparationBehavior(Note2, Note1);

			// Each note receives the pair of behaviors that names it first. Remove must detach
			// these same instances.
			this.Note1.AddBehavior(Cohesion1);
			this.Note2.AddBehavior(Cohesion2);
			this.Note1.AddBehavior(Separation1);
			this.Note2.AddBehavior(Separation2);

			this.SelectionStateMachine = new SelectionStateMachine();

			// color
			this.OneWayBind(ViewModel, vm => vm.Color, v => v.BackgroundColor, null, new ColorConverterWithAlpha(BoardColorConstants.ConnectionAlpha));

			// selection
			this.WhenAnyValue(x => x.ViewModel.Selection)
				.Subscribe(x =>
				{
					// Selection changes restart the transition timer used for thickness, alpha and
					// label scale.
					UpdateSelection(x);
				});

			// title
			this.WhenAnyValue(x => x.ViewModel.Name)
				.Subscribe(x =>
				{
					UpdateTitle(x);
				});
		}

		public bool ContainsNote(NoteBoid note)
		{
			// Compares references at both ends, so the order of the notes does not matter.
			return Note1 == note || Note2 == note;
		}

		public void Remove()
		{
			// Reverses the four AddBehavior calls in the constructor. The notes then carry no
			// behaviors tied to this connection.
			this.Note1.RemoveBehavior(Cohesion1);
			this.Note2.RemoveBehavior(Cohesion2);
			this.Note1.RemoveBehavior(Separation1);
			this.Note2.RemoveBehavior(Separation2);
		}

		public void Update(GameClock clock)
		{
			this.SelectionStateMachine.Update(clock);
			// Recomputed every frame because the notes move. This also shifts the old midpoint
			// into OldPosition.
			Position = CenterPoint();
		}

		public void UpdateSelection(SelectionState selection)
		{
			this.SelectionStateMachine.SendStateMessage((int)selection);
		}

		public void DrawLine(IPrimitive prim)
		{
			// Line thickness is the base thickness times a factor that blends per state while the
			// selection timer runs.
			var selectionThickness = SelectionStateMachine.LerpValue(GlobalConstants.ConnectionLinePrimarySelectedScale, GlobalConstants.ConnectionLineSecondarySelectedScale, GlobalConstants.ConnectionLineUnselectableScale, 1f);
			prim.Thickness = GlobalConstants.LineThickness * selectionThickness;

			// Alpha is 0.4 in every state except unselectable, where it fades to 0.15. The new
			// Color replaces the alpha the converter already set.
			var connectionAlpha = SelectionStateMachine.LerpValue(BoardColorConstants.ConnectionAlpha, BoardColorConstants.ConnectionAlpha, BoardColorConstants.ConnectionUnselectableAlpha, BoardColorConstants.ConnectionAlpha);
			var color = new Color(this.BackgroundColor, connectionAlpha);

			prim.Line(this.Note1.Position, this.Note2.Position, color);
		}

		public void DrawText(PridaVanScreen screen, SpriteBatch spriteBatch, GameClock clock)
		{
			try
			{
				// Connections with no name draw no label.
				if (string.IsNullOrEmpty(ViewModel.Name))
				{
					return;
				}

				var finalAlpha = SelectionStateMachine.LerpValue(1, 1, BoardColorConstants.UnselectableAlpha, 1);
				var color = new Color(BoardColorConstants.CardWhiteText, finalAlpha);

				var selectionScale = SelectionStateMachine.LerpValue(GlobalConstants.ConnectionTextPrimarySelectedScale, GlobalConstants.ConnectionTextSecondarySelectedScale, GlobalConstants.ConnectionTextUnselectableScale, 1);
				var titleScale = selectionScale * TextScale * LineHeight;
				var titleStartingPoint = Vector2.Zero;
				// A single line is raised by half a scaled line height to center it on the
				// midpoint. Several lines are raised by half their total height.
				if (TitleText.Count <= 1)
				{
					titleStartingPoint = new Vector2(Position.X, Position.Y - titleScale * 0.5f);
				}
				else
				{
					var titleHeight = titleScale * TitleText.Count;
					titleStartingPoint = new Vector2(Position.X, Position.Y - titleHeight * 0.5f);
				}

				for (var lineIndex = 0; lineIndex < TitleText.Count; lineIndex++)
				{
					Font.Write(TitleText[lineIndex], titleStartingPoint, Justify.Center, (selectionScale * TextScale), color, spriteBatch, clock);
					titleStartingPoint.Y += titleScale;
				}
			}
			catch (Exception)
			{
			}
		}

		public void UpdateTitle(string title)
		{
			if (Font == null)
			{
				return;
			}

			TitleText.Clear();

			// The width limit comes from fixed connection constants, not from the distance between
			// the notes, so labels wrap the same at any length.
			var maxWidth = GlobalConstants.ConnectionLineRadius * GlobalConstants.ConnectionLineWidthScale;
			// When NeedsToShrink reports the label too wide, it is broken into lines at scale 1.
			// Otherwise it stays one line, scaled and clamped to the connection font limits.
			if (Font.NeedsToShrink(title, 1.0f, (int)maxWidth))
			{
				TitleText.AddRange(Font.BreakTextIntoList(title, (int)maxWidth));
				TextScale = 1.0f;
			}
			else
			{
				var scale = Font.ScaleToFit(title, (int)maxWidth);
				TextScale = Math.Min(GlobalConstants.ConnectionFontMaxScale, Math.Max(scale, GlobalConstants.ConnectionFontMinScale));
				TitleText.Add(title);
			}
		}

		private Vector2 CenterPoint()
		{
			// Midpoint of the two notes. Example: (100,0) and (300,200) give (200,100).
			return (this.Note1.Position + this.Note2.Position) / 2.0f;
		}
	}
}
