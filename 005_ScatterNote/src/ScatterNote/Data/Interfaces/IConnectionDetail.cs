/*
 * Full text for a connection, kept apart and referenced by ConnectionDetailId.
 */
using MobileCore.Data.Interfaces;

namespace ScatterNote.Data.Interfaces
{
    public interface IConnectionDetail : IBaseModel
    {
        string FullText { get; set; }
        void Copy(IConnectionDetail connectionDetail);
    }
}
