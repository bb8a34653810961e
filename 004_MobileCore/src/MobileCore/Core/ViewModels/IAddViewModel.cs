/*
 * View model that adds a model asynchronously and exposes whether it is busy.
 */
using System.Threading.Tasks;
using MobileCore.Data;

namespace MobileCore.Core.ViewModels
{
    public interface IAddViewModel<T> where T : BaseReactiveModel
    {
        bool IsBusy { get; }
        Task AddModel(T model);
    }
}
