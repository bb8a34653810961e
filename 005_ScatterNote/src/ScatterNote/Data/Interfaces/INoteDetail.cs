/*
 * Full text for a note, kept apart and referenced by NoteDetailId.
 */
using MobileCore.Data.Interfaces;

namespace ScatterNote.Data.Interfaces
{
    public interface INoteDetail : IBaseModel
    {
        string FullText { get; set; }
        void Copy(INoteDetail noteDetail);
    }
}
