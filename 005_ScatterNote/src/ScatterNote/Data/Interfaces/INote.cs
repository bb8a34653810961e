/*
 * A note positioned by float X and Y, pinnable and owned by a notebook, with its full text in a
 * linked detail record.
 */
using MobileCore.Data.Interfaces;

namespace ScatterNote.Data.Interfaces
{
    public interface INote : IBoardItem, IBaseModel, INameable, IDescribable, IColorable, IArchivable, ISelectable
    {
        float X { get; set; }
        float Y { get; set; }
        bool Pinned { get; set; }
        string NoteDetailId { get; set; }
        string NotebookId { get; set; }
        void Copy(INote note);
    }
}
