/*
 * Combines four MobileCore data interfaces into one board item type, adding nothing.
 */
using MobileCore.Data.Interfaces;

namespace ScatterNote.Data.Interfaces
{
    public interface IBoardItem : INameable, IDescribable, ISelectable, IColorable
    {
    }
}
