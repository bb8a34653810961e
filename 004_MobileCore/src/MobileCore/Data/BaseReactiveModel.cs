/*
 * Change-notification helpers over ReactiveUI's ReactiveObject.
 */
using ReactiveUI;
using System.Runtime.CompilerServices;

namespace MobileCore.Data
{
    public class BaseReactiveModel : ReactiveObject
    {
        /// <summary>
        /// Assigns the value and raises PropertyChanged only when it differs; the calling
        /// property's name is filled in automatically.
        /// </summary>
        protected void SetProperty<T>(ref T backingField, T value,
                [CallerMemberName] string propertyName = null)
        {
            this.RaiseAndSetIfChanged(ref backingField, value, propertyName);
        }

        protected void NotifyPropertyChanged(string propertyName)
        {
            this.RaisePropertyChanged(propertyName);
        }
    }
}
