/*
 * Adapts notebook rows for a RecyclerView. Holder inflates a row and wires its item, edit and
 * favorite taps to callbacks that receive the row's current adapter position. Bind attaches a
 * NotebookItem's model to a holder that may be recycled. The nested holder binds name, color and
 * favorite state through converters and keeps those bindings in one disposable set, which is
 * cleared on each rebind so a reused row stops following its previous notebook.
 */
using System;
using System.Reactive.Disposables;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using MobileCore.Droid.Controls;
using MobileCore.Droid.Controls.RecyclerViews;
using ReactiveUI;
using ScatterNote.Data.ReactiveModels;

namespace ScatterNote.Droid.Controls.RecyclerViews.Notebooks
{
    /// <summary>
    /// The three callbacks come from the owner and may be null; this class only invokes them.
    /// </summary>
    public class NotebookDelegate : IDelegate, IRecyclerViewDelegate<IItem>
    {
        readonly Action<int> onItemClicked;
        readonly Action<int> onEditClicked;
        readonly Action<int> onFavoriteClicked;

        public NotebookDelegate(Action<int> onItemClicked, Action<int> onEditClicked, Action<int> onFavoriteClicked)
        {
            this.onItemClicked = onItemClicked;
            this.onEditClicked = onEditClicked;
            this.onFavoriteClicked = onFavoriteClicked;
        }

        public void Bind(RecyclerView.ViewHolder holder, IItem item)
        {
            // The cast throws InvalidCastException if a holder from another delegate arrives here.
            // Items that are not a NotebookItem are ignored, leaving the holder as it was.
            NotebookViewHolder notebookViewHolder = (NotebookViewHolder)holder;

            if (item is not NotebookItem notebookItem)
            {
                return;
            }

            notebookViewHolder.Bind(notebookItem);
        }

        public RecyclerView.ViewHolder Holder(ViewGroup parent)
        {
            // attachToRoot is false because RecyclerView adds the row to the parent itself; the
            // parent supplies only the context and layout parameters.
            NotebookViewHolder viewHolder = new NotebookViewHolder(LayoutInflater.From(parent.Context).Inflate(Resource.Layout.notebookitem_layout, parent, false));
            // Handlers are attached once per created holder and read BindingAdapterPosition at tap
            // time, so a recycled holder reports its current row. That position can be
            // RecyclerView.NoPosition (-1) while the adapter is updating.
            viewHolder.ItemView.Click += (sender, e) =>
            {
                onItemClicked?.Invoke(viewHolder.BindingAdapterPosition);
            };

            viewHolder.EditButton.Click += (sender, e) =>
            {
                onEditClicked?.Invoke(viewHolder.BindingAdapterPosition);
            };

            viewHolder.FavoriteButton.Click += (sender, e) =>
            {
                onFavoriteClicked?.Invoke(viewHolder.BindingAdapterPosition);
            };

            return viewHolder;
        }

        public void OnViewDetachedFromWindow(RecyclerView.ViewHolder holder)
        {
        }

        class NotebookViewHolder : ReactiveViewHolder<NotebookReactiveModel>
        {
            MCTextView name;
            MCCardView card;
            public View FavoriteButton { get; set; }
            MCImageView favoriteImage;
            public View EditButton { get; set; }
            MCImageView editImage;
            /// <summary>
            /// Holds the current row's bindings; Bind clears it before adding new ones.
            /// </summary>
            readonly CompositeDisposable bindings = new CompositeDisposable();

            public NotebookViewHolder(View itemView)
                : base(itemView)
            {
                name = itemView.FindViewById<MCTextView>(Resource.Id.notebookItem_name_textview);
                card = itemView.FindViewById<MCCardView>(Resource.Id.notebookItem_mainCardview);
                FavoriteButton = itemView.FindViewById(Resource.Id.notebookItem_favorite_frame);
                favoriteImage = itemView.FindViewById<MCImageView>(Resource.Id.notebookItem_favorite_image);
                EditButton = itemView.FindViewById(Resource.Id.notebookItem_edit_frame);
                editImage = itemView.FindViewById<MCImageView>(Resource.Id.notebookItem_edit_image);
            }

            public override void Bind(IItem rowItem)
            {
                // a recycled holder lets go of its last row's bindings
                bindings.Clear();
                ViewModel = ((NotebookItem)rowItem).Notebook;

                // Sets the star immediately; the Favorite binding below then keeps it in step with
                // later changes.
                favoriteImage.SetImageResource(ViewModel.Favorite ? Resource.Drawable.ic_mdi_star : Resource.Drawable.ic_mdi_star_outline);

                this.OneWayBind(ViewModel, vm => vm.Name, v => v.name.Text).DisposeWith(bindings);
                // The single Color value drives four views through separate converters: the card
                // background, the title text, the favorite icon and the edit icon.
                this.OneWayBind(ViewModel, vm => vm.Color, v => v.card.CardColor, null, new MobileCore.Droid.Converters.StringToColorConverter()).DisposeWith(bindings);
                this.OneWayBind(ViewModel, vm => vm.Color, v => v.name.TextColor, null, new Converters.NotebookTitleColorConverter()).DisposeWith(bindings);
                this.OneWayBind(ViewModel, vm => vm.Color, v => v.favoriteImage.Color, null, new ScatterNote.Droid.Converters.NotebookFavoriteColorConverter()).DisposeWith(bindings);
                this.OneWayBind(ViewModel, vm => vm.Favorite, v => v.favoriteImage.ImageResource, value => value ? Resource.Drawable.ic_mdi_star : Resource.Drawable.ic_mdi_star_outline).DisposeWith(bindings);
                this.OneWayBind(ViewModel, vm => vm.Color, v => v.editImage.Color, null, new Converters.NotebookTitleColorConverter()).DisposeWith(bindings);
            }
        }

        public class NotebookItem : IItem, IRecyclerViewItem
        {
            public NotebookReactiveModel Notebook { get; set; }

            public NotebookItem(NotebookReactiveModel notebook)
            {
                Notebook = notebook;
            }

            /// <summary>
            /// Every notebook row reports the same view type, 1, and spans one column.
            /// </summary>
            public int ViewType()
            {
                return 1;
            }

            public int ColumnSpan()
            {
                return 1;
            }
        }
    }
}
