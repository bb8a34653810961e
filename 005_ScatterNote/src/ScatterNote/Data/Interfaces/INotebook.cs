/*
 * A favoritable notebook storing X, Y, Scale and a ManualCamera flag; unlike notes, it is not a
 * selectable board item.
 */
using MobileCore.Data.Interfaces;

namespace ScatterNote.Data.Interfaces
{
    public interface INotebook : IBaseModel, INameable, IColorable, IArchivable
    {
        bool Favorite { get; set; }
        float X { get; set; }
        float Y { get; set; }
        float Scale { get; set; }
        bool ManualCamera { get; set; }
        void Copy(INotebook notebook);
    }
}
