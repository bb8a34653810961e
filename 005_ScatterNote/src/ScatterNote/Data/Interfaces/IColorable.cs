/*
 * Lets a model carry a color as a settable string.
 */
namespace ScatterNote.Data.Interfaces
{
    public interface IColorable
    {
        string Color { get; set; }
    }
}
