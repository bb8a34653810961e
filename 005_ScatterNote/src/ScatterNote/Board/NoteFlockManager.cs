/*
 * Sets up the note flock: fixed tuning values and a keep-in-circle behavior in the constructor,
 * plus a factory that builds NoteBoid instances. Every boid added through AddBoid also gets a seek
 * behavior aimed at the center as it was at add time. Lookup and drawing go through the flock's
 * boid list, filtered to NoteBoid.
 */
using System.Linq;
using FlockBuddy;
using FlockBuddy.Interfaces;
using FlockBuddy.SteeringBehaviors;
using GameTimer;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using ScatterNote.Board.Constants;

namespace ScatterNote.Board
{
	public class NoteFlockManager : FlockManager
	{
		public Vector2 Center
		{
			get
			{
				// Uses the cell-space grid's center when a grid exists; otherwise half the world
				// size. Example: a world of 2000x1000 gives (1000,500).
				if (Flock.CellSpace != null)
				{
					return Flock.CellSpace.CellSpace.Center;
				}

				return new Vector2(Flock.WorldSize.X / 2.0f, Flock.WorldSize.Y / 2.0f);
			}
		}

		public NoteFlockManager(IFlock flock) : base(flock)
		{
			this.BoidMass = 1f;
			this.BoidWalkSpeed = 140f;
			this.BoidMaxSpeed = GlobalConstants.BoidMaxSpeed;
			this.BoidMaxTurnRate = (float)System.Math.PI;
			this.BoidRetargetTime = 0.1f;
			this.SummingMethod = SummingMethod.WEIGHTED_AVERAGE;
			this.BoidRadius = GlobalConstants.BoidRadius;
			// This overrides the 140 set above, so boids are created with walk speed 0.
			this.BoidWalkSpeed = 0;
			this.BoidMinSpeed = 0;
			this.BoidLaziness = GlobalConstants.BoidLaziness;
			this.BoidNeighborQueryRadius = 600;
			this.BoidVipQueryRadius = 3200f;
			this.BoidMaxForce = 1000;

			this.AddBehavior(BehaviorType.KEEP_IN_CIRCLE, 700f);
		}

		public NoteBoid FindNoteBoid(string noteId)
		{
			// Returns the first boid whose model id matches. Boids without a model never match,
			// and the result is null when nothing matches.
			return this.Flock.Boids.OfType<NoteBoid>().FirstOrDefault(x => x.ViewModel?.Id == noteId);
		}

		public System.Collections.Generic.IEnumerable<NoteBoid> NoteBoids()
		{
			return this.Flock.Boids.OfType<NoteBoid>();
		}

		public override IBoid AddBoid(Vector2 position, Vector2 heading)
		{
			var boid = base.AddBoid(position, heading);
			var seek = boid.AddBehavior(BehaviorType.SEEK, GlobalConstants.CenterSeekStrength) as Seek;
			// The seek target is copied once at add time, so later changes to Center do not move
			// it.
			seek.TargetPosition = Center;
			return boid;
		}

		public override IBoid BoidFactory(Vector2 position, Vector2 heading)
		{
			var boid = new NoteBoid(this.Flock, position, heading, this.BoidWalkSpeed, this.BoidRadius);

			InitializeBoid(boid);
			return boid;
		}

		public void DrawNotes(Texture2D notecardTexture, SpriteBatch spriteBatch, GameClock clock)
		{
			if (Flock is NoteFlock noteFlock)
			{
				noteFlock.DrawNotes(notecardTexture, spriteBatch, clock);
			}
		}
	}
}
