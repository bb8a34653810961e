/*
 * Defines the notebook selection flow as a transition table over the NotebookState and
 * NotebookMessage enums. Start leaves Normal to begin selecting, and each SelectItem advances one
 * selection step. Done moves to Calculate once at least one item has been picked. Cancel from any
 * selection step goes to Reset, and Done from Calculate then from Reset returns to Normal.
 */
using StateMachineBuddy;

namespace ScatterNote.Core.ViewModels.Notebook
{
    public class NotebookStateMachine : StateMachine
    {
        public NotebookStateMachine()
        {
            // This registers the state and message enums, with Normal as the starting state.
            Set(typeof(NotebookState), typeof(NotebookMessage), (int)NotebookState.Normal, 0);
            // Each entry maps a current state and a message to the next state.
            SetEntry((int)NotebookState.Normal, (int)NotebookMessage.Start, (int)NotebookState.SelectFirst);
            SetEntry((int)NotebookState.SelectFirst, (int)NotebookMessage.SelectItem, (int)NotebookState.SelectSecond);
            SetEntry((int)NotebookState.SelectFirst, (int)NotebookMessage.Cancel, (int)NotebookState.Reset);
            SetEntry((int)NotebookState.SelectSecond, (int)NotebookMessage.SelectItem, (int)NotebookState.SelectThird);
            SetEntry((int)NotebookState.SelectSecond, (int)NotebookMessage.Cancel, (int)NotebookState.Reset);
            // Done is not listed for SelectFirst, so Calculate can only be reached after at least
            // one SelectItem.
            SetEntry((int)NotebookState.SelectSecond, (int)NotebookMessage.Done, (int)NotebookState.Calculate);
            SetEntry((int)NotebookState.SelectThird, (int)NotebookMessage.SelectItem, (int)NotebookState.SelectFourth);
            SetEntry((int)NotebookState.SelectThird, (int)NotebookMessage.Cancel, (int)NotebookState.Reset);
            SetEntry((int)NotebookState.SelectThird, (int)NotebookMessage.Done, (int)NotebookState.Calculate);
            // A fourth SelectItem moves straight to Calculate, which caps a selection at four
            // items.
            SetEntry((int)NotebookState.SelectFourth, (int)NotebookMessage.SelectItem, (int)NotebookState.Calculate);
            SetEntry((int)NotebookState.SelectFourth, (int)NotebookMessage.Cancel, (int)NotebookState.Reset);
            SetEntry((int)NotebookState.SelectFourth, (int)NotebookMessage.Done, (int)NotebookState.Calculate);
            SetEntry((int)NotebookState.Calculate, (int)NotebookMessage.Done, (int)NotebookState.Reset);
            SetEntry((int)NotebookState.Reset, (int)NotebookMessage.Done, (int)NotebookState.Normal);
        }
    }
}
