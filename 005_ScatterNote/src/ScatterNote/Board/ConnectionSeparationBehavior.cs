/*
 * Applies the guard-separation steering between a note boid and its connected boid, with Vip
 * always reading that boid, Vip assignments ignored, and a global weight.
 */
using FlockBuddy.Interfaces;
using FlockBuddy.SteeringBehaviors;
using ScatterNote.Board.Constants;

namespace ScatterNote.Board
{
	public class ConnectionSeparationBehavior : GuardSeparation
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

		public ConnectionSeparationBehavior(IBoid owner, IBoid connected) : base(owner)
		{
			ConnectedBoid = connected;
			Weight = GlobalConstants.ConnectionSeparationStrength;
		}
	}
}
