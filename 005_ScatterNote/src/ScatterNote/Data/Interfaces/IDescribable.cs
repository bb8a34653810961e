/*
 * Lets a model carry a settable description string.
 */
namespace ScatterNote.Data.Interfaces
{
    public interface IDescribable
    {
        string Description { get; set; }
    }
}
