namespace ScatterNote.Core.ViewModels.Notebook
{
    public enum NotebookMessage
    {
        Start,
        SelectItem,
        Cancel,
        Done,
        // the names NotebookStateMachine uses for these messages
        START = Start, ADD_TO_SEQUENCE = SelectItem, NO_NOTES = Cancel, NO_CONNECTIONS = Done,
    }

    /// <summary>The messages NotebookViewModel sends to its NotebookStateMachine.</summary>
    public enum NotebookAction
    {
        StartScatterNote = NotebookMessage.Start,
        SelectionCompleted = NotebookMessage.SelectItem,
        CancelScatterNote = NotebookMessage.Cancel,
        FinishScatterNote = NotebookMessage.Done,
    }
}
