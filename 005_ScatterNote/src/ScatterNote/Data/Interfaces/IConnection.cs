/*
 * Links two notes by Note1Id and Note2Id within a notebook, and keeps its full text in a separate
 * detail record.
 */
using MobileCore.Data.Interfaces;

namespace ScatterNote.Data.Interfaces
{
    public interface IConnection : IBoardItem, IBaseModel, INameable, IDescribable, IColorable, IArchivable, ISelectable
    {
        string Note1Id { get; set; }
        string Note2Id { get; set; }
        string ConnectionDetailId { get; set; }
        string NotebookId { get; set; }
        void Copy(IConnection connection);
    }
}
