/*
 * Seven states with ints 0 to 6: Normal, four ordered select steps, Calculate, Reset.
 */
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
        Reset
    }
}
