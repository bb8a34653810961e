/*
 * Applies the guard-cohesion steering between a note boid and the boid it is connected to: Vip
 * always reads the connected boid and setting Vip is ignored.
 */
using FlockBuddy.Interfaces;
using FlockBuddy.SteeringBehaviors;
using Microsoft.Xna.Framework;
using ScatterNote.Board.Constants;

namespace ScatterNote.Board
{
	public class ConnectionCohesionBehavior: GuardCohesion
	{
		protected IBoid ConnectedBoid { get; set; }

		public override IMover Vip
		{
			protected get
			{
				return ConnectedBoid;
			}
			set
			{
			}
		}

		public ConnectionCohesionBehavior(IBoid owner, IBoid connected): base(owner)
		{
			ConnectedBoid = connected;
			Weight = GlobalConstants.ConnectionCohesionStrength;
		}
	}
}
