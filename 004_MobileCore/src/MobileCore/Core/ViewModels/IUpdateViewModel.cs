/*
 * View model that updates a model asynchronously and exposes whether it is busy.
 */
using System.Threading.Tasks;
using MobileCore.Data;

namespace MobileCore.Core.ViewModels
{
    public interface IUpdateViewModel<T> where T : BaseReactiveModel 
    {
        bool IsBusy { get; }
        Task UpdateModel(T model);
    }
}
