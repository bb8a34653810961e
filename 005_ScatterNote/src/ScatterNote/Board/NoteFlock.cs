using FlockBuddy;
using GameTimer;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace ScatterNote.Board
{
	/// <summary>
	/// A flock whose simulation can be paused while its boids stay registered in the cell space
	/// grid.
	/// </summary>
	public class NoteFlock : Flock
	{
		public bool SimulationEnabled {get;set;} = true;

		public NoteFlock()
		{
		}

		public override void Update(GameClock curTime)
		{
			if (SimulationEnabled)
			{
				base.Update(curTime);
			}
			else
			{
				// Just keep the boids up to date as to where they are in the world and the grid
				// so that it functions correctly when the simulation is restarted.
				if (this.UseCellSpace)
				{
					for (int ii = 0; ii < this.Boids.Count; ii++)
					{
						this.CellSpace.Update(this.Boids[ii]);
					}
				}
			}
			
		}

		public void DrawNotes(Texture2D notecardTexture, SpriteBatch spriteBatch, GameClock clock)
		{
			// _listLock is held while Boids is iterated; boids that are not notes are skipped.
			lock (_listLock)
			{
				foreach (var t in this.Boids)
				{
					if (t is NoteBoid noteBoid)
					{
						noteBoid.DrawNote(notecardTexture, spriteBatch, clock);
					}
				}
			}
		}
	}
}
