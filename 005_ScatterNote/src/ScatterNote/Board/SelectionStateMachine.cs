using GameTimer;
using MobileCore.Data;
using StateMachineBuddy;

namespace ScatterNote.Board
{
	public class SelectionStateMachine : StateMachine
	{
		private CountdownTimer SelectionTimer { get; set; }
		public SelectionStateMachine()
		{
			this.SelectionTimer = new CountdownTimer();

			Set(typeof(SelectionState), typeof(SelectionState));

			this.SetEntry((int)SelectionState.Selected, (int)SelectionState.NotSelected, (int)SelectionState.NotSelected);
			this.SetEntry((int)SelectionState.Selected, (int)SelectionState.SecondarySelected, (int)SelectionState.SecondarySelected);
			this.SetEntry((int)SelectionState.Selected, (int)SelectionState.Unselectable, (int)SelectionState.Unselectable);

			this.SetEntry((int)SelectionState.NotSelected, (int)SelectionState.Selected, (int)SelectionState.Selected);
			this.SetEntry((int)SelectionState.NotSelected, (int)SelectionState.SecondarySelected, (int)SelectionState.SecondarySelected);
			this.SetEntry((int)SelectionState.NotSelected, (int)SelectionState.Unselectable, (int)SelectionState.Unselectable);

			this.SetEntry((int)SelectionState.SecondarySelected, (int)SelectionState.Selected, (int)SelectionState.Selected);
			this.SetEntry((int)SelectionState.SecondarySelected, (int)SelectionState.NotSelected, (int)SelectionState.NotSelected);
			this.SetEntry((int)SelectionState.SecondarySelected, (int)SelectionState.Unselectable, (int)SelectionState.Unselectable);

			this.SetEntry((int)SelectionState.Unselectable, (int)SelectionState.Selected, (int)SelectionState.Selected);
			this.SetEntry((int)SelectionState.Unselectable, (int)SelectionState.NotSelected, (int)SelectionState.NotSelected);
			this.SetEntry((int)SelectionState.Unselectable, (int)SelectionState.SecondarySelected, (int)SelectionState.SecondarySelected);
		}

		public void Update(GameClock time)
		{
			this.SelectionTimer.Update(time);
		}

		public override bool SendStateMessage(int message)
		{
			var result = base.SendStateMessage(message);
			this.SelectionTimer.Start(0.12f);
			return result;
		}

		public float LerpValue(float primaryValue, float secondaryValue, float unselectableValue, float unselectedValue)
		{
			switch ((SelectionState)this.CurrentState)
			{
				case SelectionState.Selected:
					if (!this.SelectionTimer.HasTimeRemaining)
					{
						return primaryValue;
					}

					switch ((SelectionState)this.PrevState)
					{
						case SelectionState.NotSelected:
							return this.SelectionTimer.LerpValues(unselectedValue, primaryValue);
						case SelectionState.SecondarySelected:
							return this.SelectionTimer.LerpValues(secondaryValue, primaryValue);
						case SelectionState.Unselectable:
							return this.SelectionTimer.LerpValues(unselectableValue, primaryValue);
					}

					return primaryValue;
				case SelectionState.SecondarySelected:
					if (!this.SelectionTimer.HasTimeRemaining)
					{
						return secondaryValue;
					}

					switch ((SelectionState)this.PrevState)
					{
						case SelectionState.NotSelected:
							return this.SelectionTimer.LerpValues(unselectedValue, secondaryValue);
						case SelectionState.Selected:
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
						case SelectionState.NotSelected:
							return this.SelectionTimer.LerpValues(unselectedValue, unselectableValue);
						case SelectionState.Selected:
							return this.SelectionTimer.LerpValues(primaryValue, unselectableValue);
						case SelectionState.SecondarySelected:
							return this.SelectionTimer.LerpValues(secondaryValue, unselectableValue);
					}

					return unselectableValue;
				default:
					if (!this.SelectionTimer.HasTimeRemaining)
					{
						return unselectedValue;
					}

					switch ((SelectionState)this.PrevState)
					{
						case SelectionState.Selected:
							return this.SelectionTimer.LerpValues(primaryValue, unselectedValue);
						case SelectionState.SecondarySelected:
							return this.SelectionTimer.LerpValues(secondaryValue, unselectedValue);
						case SelectionState.Unselectable:
							return this.SelectionTimer.LerpValues(unselectableValue, unselectedValue);
					}

					return unselectedValue;
			}
		}
	}
}
