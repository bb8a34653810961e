// Stand-in for the StateMachineBuddy library (not served here): a table-driven state machine whose states
// and messages are enums; a message moves it along the entry set for the current state.
using System;
using System.Collections.Generic;

namespace StateMachineBuddy
{
    public class StateChangeEventArgs : EventArgs
    {
        public int NewState { get; set; }
    }

    public class StateMachine
    {
        readonly Dictionary<(int state, int message), int> entries = new Dictionary<(int, int), int>();

        public int CurrentState { get; private set; }
        public int PrevState { get; private set; }

        public event EventHandler<StateChangeEventArgs> StateChangedEvent;

        public void Set(Type statesEnum, Type messagesEnum, int initialState = 0, int initialMessage = 0)
        {
            entries.Clear();
            CurrentState = PrevState = initialState;
        }

        public void SetEntry(int state, int message, int nextState) => entries[(state, message)] = nextState;

        /// <summary>Moves to the state set for this message in the current state; false where none is set.</summary>
        public virtual bool SendStateMessage(int message)
        {
            if (!entries.TryGetValue((CurrentState, message), out var next))
            {
                return false;
            }
            PrevState = CurrentState;
            CurrentState = next;
            StateChangedEvent?.Invoke(this, new StateChangeEventArgs { NewState = next });
            return true;
        }
    }
}
