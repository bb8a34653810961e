/*
 * Feeds notebook rows to a RecyclerView. The constructor registers one NotebookDelegate under view
 * type Item. The delegate's position-based click callbacks become ItemClicked, EditClicked and
 * FavoriteClicked events, each carrying that row's NotebookReactiveModel. RemoveNotebook drops a
 * row by notebook Id and then refreshes the list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ScatterNote.Data.ReactiveModels;
using MobileCore.Data;
using MobileCore.Droid.Controls.RecyclerViews;
using ReactiveUI;
using AndroidX.RecyclerView.Widget;

namespace ScatterNote.Droid.Controls.RecyclerViews.Notebooks
{
    public class NotebooksAdapter : SimpleAdapter<IItem, IDelegate>
    {
        #region Public Fields

        /// <summary>
        /// View type key under which the notebook delegate is registered.
        /// </summary>
        public const int Item = 1;
        #endregion

        #region Public Events

        public event EventHandler<NotebookReactiveModel> ItemClicked;
        public event EventHandler<NotebookReactiveModel> EditClicked;
        public event EventHandler<NotebookReactiveModel> FavoriteClicked;
        #endregion

        #region Constructor

        public NotebooksAdapter()
        {
            Delegates.Add(Item, new NotebookDelegate(OnItemClick, OnEditClick, OnFavoriteClick));
        }
        #endregion

        #region Implementation

        private void OnItemClick(int position)
        {
            // a row being removed or rebound has no position
            if (position == RecyclerView.NoPosition)
                return;

            // The cast assumes every entry in Items is a NotebookDelegate.NotebookItem.
            ItemClicked?.Invoke(this, ((NotebookDelegate.NotebookItem)Items[position]).Notebook);
        }

        private void OnEditClick(int position)
        {
            if (position == RecyclerView.NoPosition)
                return;

            // Same position check as OnItemClick, then raises EditClicked with that row's
            // notebook.
            EditClicked?.Invoke(this, ((NotebookDelegate.NotebookItem)Items[position]).Notebook);
        }

        private void OnFavoriteClick(int position)
        {
            if (position == RecyclerView.NoPosition)
                return;

            // Same position check as OnItemClick, then raises FavoriteClicked with that row's
            // notebook.
            FavoriteClicked?.Invoke(this, ((NotebookDelegate.NotebookItem)Items[position]).Notebook);
        }

        public void RemoveNotebook(NotebookReactiveModel notebook)
        {
            if (notebook != null)
            {
                // Matches by Id, not by reference; SingleOrDefault throws if two rows share the Id
                // and gives null when none does, so nothing is removed.
                var item = Items.SingleOrDefault(s => ((NotebookDelegate.NotebookItem)s).Notebook.Id == notebook.Id);
                if (item != null)
                    Items.Remove(item);
            }

            // Runs even when notebook is null or was not found, so the whole list is rebound every
            // call.
            NotifyDataSetChanged();
        }
        #endregion
    }
}
