/*
 * Four message values, with default ints 0 to 3 in declared order.
 */
namespace ScatterNote.Core.ViewModels.Notebook
{
    public enum NotebookMessage
    {
        Start,
        SelectItem,
        Cancel,
        Done
    }
}
