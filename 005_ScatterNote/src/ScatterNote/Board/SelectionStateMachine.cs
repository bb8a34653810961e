/*
 * A four-state selection machine that also times each transition so drawing code can animate it.
 * The constructor allows a move from any state to any other, and each message leads to the state
 * of the same value. Every SendStateMessage restarts a countdown, and Update must run each frame
 * to wind it down. LerpValue takes one value per state. It returns the current state's value, or,
 * while the countdown runs, a blend from the previous state's value toward it.
 */
using GameTimer;
using MobileCore.Data;
using ScatterNote.Board.Constants;
using StateMachineBuddy;

namespace ScatterNote.Board
{
	public class SelectionStateMachine : StateMachine
	{
		private CountdownTimer SelectionTimer { get; set; }
		public SelectionStateMachine()
		{
			this.SelectionTimer = new CountdownTimer();

			// Both the state list and the message list come from SelectionState.
			Set(typeof(SelectionState), typeof(SelectionState));

			// Entries are (from state, message, to state). There are twelve of them, one for every
			// pair of distinct states, and none maps a state to itself.
			this.SetEntry((int)SelectionState.Primary, (int)SelectionState.Unselected, (int)SelectionState.Unselected);
			this.SetEntry((int)SelectionState.Primary, (int)SelectionState.Secondary, (int)SelectionState.Secondary);
			this.SetEntry((int)SelectionState.Primary, (int)SelectionState.Unselectable, (int)SelectionState.Unselectable);

			this.SetEntry((int)SelectionState.Unselected, (int)SelectionState.Primary, (int)SelectionState.Primary);
			this.SetEntry((int)SelectionState.Unselected, (int)SelectionState.Secondary, (int)SelectionState.Secondary);
			this.SetEntry((int)SelectionState.Unselected, (int)SelectionState.Unselectable, (int)SelectionState.Unselectable);

			this.SetEntry((int)SelectionState.Secondary, (int)SelectionState.Primary, (int)SelectionState.Primary);
			this.SetEntry((int)SelectionState.Secondary, (int)SelectionState.Unselected, (int)SelectionState.Unselected);
			this.SetEntry((int)SelectionState.Secondary, (int)SelectionState.Unselectable, (int)SelectionState.Unselectable);

			this.SetEntry((int)SelectionState.Unselectable, (int)SelectionState.Primary, (int)SelectionState.Primary);
			this.SetEntry((int)SelectionState.Unselectable, (int)SelectionState.Unselected, (int)SelectionState.Unselected);
			this.SetEntry((int)SelectionState.Unselectable, (int)SelectionState.Secondary, (int)SelectionState.Secondary);
		}

		public void Update(GameClock time)
		{
			this.SelectionTimer.Update(time);
		}

		public override bool SendStateMessage(int message)
		{
			var result = base.SendStateMessage(message);
			// The countdown restarts no matter what the base call returns.
			this.SelectionTimer.Start(GlobalConstants.SelectionScaleTime);
			return result;
		}

		public float LerpValue(float primaryValue, float secondaryValue, float unselectableValue, float unselectedValue)
		{
			// For each state: the target value once the timer has run out; otherwise LerpValues
			// blends from the previous state's value to the target. A previous state not listed
			// gives the target directly.
			switch ((SelectionState)this.CurrentState)
			{
				case SelectionState.Primary:
					if (!this.SelectionTimer.HasTimeRemaining)
					{
						return primaryValue;
					}

					switch ((SelectionState)this.PrevState)
					{
						case SelectionState.Unselected:
							// Example: going from Unselected to Primary with a card scale of 1 and
							// a primary scale p blends from 1 to p over SelectionScaleTime.
							return this.SelectionTimer.LerpValues(unselectedValue, primaryValue);
						case SelectionState.Secondary:
							return this.SelectionTimer.LerpValues(secondaryValue, primaryValue);
						case SelectionState.Unselectable:
							return this.SelectionTimer.LerpValues(unselectableValue, primaryValue);
					}

					return primaryValue;
				case SelectionState.Secondary:
					if (!this.SelectionTimer.HasTimeRemaining)
					{
						return secondaryValue;
					}

					switch ((SelectionState)this.PrevState)
					{
						case SelectionState.Unselected:
							return this.SelectionTimer.LerpValues(unselectedValue, secondaryValue);
						case SelectionState.Primary:
							return this.SelectionTimer.LerpValues(primaryValue, secondaryValue);
						case SelectionState.Unselectable:
							return this.SelectionTimer.LerpValues(unselectableValue, secondaryValue);
					}

					return secondaryValue;
				case SelectionState.Unselectable:
					if (!this.SelectionTimer.HasTimeRemaining)
					{
						return unselectableValue;
					}

					switch ((SelectionState)this.PrevState)
					{
						case SelectionState.Unselected:
							return this.SelectionTimer.LerpValues(unselectedValue, unselectableValue);
						case SelectionState.Primary:
							return this.SelectionTimer.LerpValues(primaryValue, unselectableValue);
						case SelectionState.Secondary:
							return this.SelectionTimer.LerpValues(secondaryValue, unselectableValue);
					}

					return unselectableValue;
				// Covers Unselected and any value not named above.
				default:
					if (!this.SelectionTimer.HasTimeRemaining)
					{
						return unselectedValue;
					}

					switch ((SelectionState)this.PrevState)
					{
						case SelectionState.Primary:
							return this.SelectionTimer.LerpValues(primaryValue, unselectedValue);
						case SelectionState.Secondary:
							return this.SelectionTimer.LerpValues(secondaryValue, unselectedValue);
						case SelectionState.Unselectable:
							return this.SelectionTimer.LerpValues(unselectableValue, unselectedValue);
					}

					return unselectedValue;
			}
		}
	}
}
