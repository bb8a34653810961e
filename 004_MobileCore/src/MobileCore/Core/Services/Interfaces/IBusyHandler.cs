/*
 * A settable busy flag together with a settable counter of operations.
 */
namespace MobileCore.Core.Services.Interfaces
{
    public interface IBusyHandler {
        int OperationCounter { get; set; }
        bool IsBusy { get; set; }
    }
}
