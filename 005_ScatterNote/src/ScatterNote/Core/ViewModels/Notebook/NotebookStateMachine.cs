using StateMachineBuddy;

namespace ScatterNote.Core.ViewModels.Notebook
{
    public class NotebookStateMachine : StateMachine
    {
        public NotebookStateMachine()
        {
            Set(typeof(NotebookState), typeof(NotebookMessage), (int)NotebookState.START, 0);
            SetEntry((int)NotebookState.START, (int)NotebookMessage.START, (int)NotebookState.GET_RANDOM_NOTE);
            SetEntry((int)NotebookState.GET_RANDOM_NOTE, (int)NotebookMessage.ADD_TO_SEQUENCE, (int)NotebookState.GET_RANDOM_SEQUENCE);
            SetEntry((int)NotebookState.GET_RANDOM_NOTE, (int)NotebookMessage.NO_NOTES, (int)NotebookState.GET_NEW_NOTE);
            SetEntry((int)NotebookState.GET_RANDOM_SEQUENCE, (int)NotebookMessage.ADD_TO_SEQUENCE, (int)NotebookState.GET_CONNECTED_NOTE);
            SetEntry((int)NotebookState.GET_RANDOM_SEQUENCE, (int)NotebookMessage.NO_NOTES, (int)NotebookState.GET_NEW_NOTE);
            SetEntry((int)NotebookState.GET_RANDOM_SEQUENCE, (int)NotebookMessage.NO_CONNECTIONS, (int)NotebookState.GET_DETAIL);
            SetEntry((int)NotebookState.GET_CONNECTED_NOTE, (int)NotebookMessage.ADD_TO_SEQUENCE, (int)NotebookState.GET_CONNECTION_DETAIL);
            SetEntry((int)NotebookState.GET_CONNECTED_NOTE, (int)NotebookMessage.NO_NOTES, (int)NotebookState.GET_NEW_NOTE);
            SetEntry((int)NotebookState.GET_CONNECTED_NOTE, (int)NotebookMessage.NO_CONNECTIONS, (int)NotebookState.GET_DETAIL);
            SetEntry((int)NotebookState.GET_CONNECTION_DETAIL, (int)NotebookMessage.ADD_TO_SEQUENCE, (int)NotebookState.GET_DETAIL);
            SetEntry((int)NotebookState.GET_CONNECTION_DETAIL, (int)NotebookMessage.NO_NOTES, (int)NotebookState.GET_NEW_NOTE);
            SetEntry((int)NotebookState.GET_CONNECTION_DETAIL, (int)NotebookMessage.NO_CONNECTIONS, (int)NotebookState.GET_DETAIL);
            SetEntry((int)NotebookState.GET_DETAIL, (int)NotebookMessage.NO_CONNECTIONS, (int)NotebookState.GET_NEW_NOTE);
            SetEntry((int)NotebookState.GET_NEW_NOTE, (int)NotebookMessage.NO_CONNECTIONS, (int)NotebookState.START);
        }
    }
}
