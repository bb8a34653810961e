/*
 * RecyclerView view holder that also serves as a ReactiveUI IViewFor. It holds a typed view model
 * and raises PropertyChanged when the model is replaced, so bindings can follow it. Subclasses
 * implement Bind to fill the row from an item.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Android.Views;
using AndroidX.RecyclerView.Widget;
using MobileCore.Data;
using ReactiveUI;

namespace MobileCore.Droid.Controls.RecyclerViews
{
    public abstract class ReactiveViewHolder<T> : RecyclerView.ViewHolder, INotifyPropertyChanged, IViewFor<T> where T : BaseReactiveModel
    {
        protected T viewModel;

        public abstract void Bind(IItem rowItem);

        public event PropertyChangedEventHandler PropertyChanged;

        void NotifyPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        public T ViewModel
        {
            get { return viewModel; }
            set
            {
                // Compares references, so reassigning the same model raises nothing.
                if (viewModel != value)
                {
                    viewModel = value;
                    NotifyPropertyChanged();
                }
            }
        }

        object IViewFor.ViewModel
        {
            get { return viewModel; }
            // Routes through the typed setter; a value of another type throws on the cast.
            set { ViewModel = (T)value; }
        }

        public ReactiveViewHolder(View itemView) : base(itemView)
        {
        }
    }
}
