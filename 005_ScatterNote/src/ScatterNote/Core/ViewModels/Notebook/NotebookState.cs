namespace ScatterNote.Core.ViewModels.Notebook
{
    public enum NotebookState
    {
        Normal,
        SelectFirst,
        SelectSecond,
        SelectThird,
        SelectFourth,
        Calculate,
        Reset,
        // the names NotebookViewModel and NotebookStateMachine use for these states
        ScatterNoteStart = SelectFirst, ScatterNoteSelect = SelectSecond, ScatterNoteReview = SelectThird,
        ScatterNoteGenerate = SelectFourth, ScatterNoteNavigate = Calculate, ScatterNoteComplete = Reset,
        START = Normal, GET_RANDOM_NOTE = SelectFirst, GET_RANDOM_SEQUENCE = SelectSecond, GET_CONNECTED_NOTE = SelectThird,
        GET_CONNECTION_DETAIL = SelectFourth, GET_DETAIL = Calculate, GET_NEW_NOTE = Reset,
    }
}
