/*
 * Shows the user's notebooks and keeps the on-screen list in step with the data store. Start
 * subscribes to the store's notebook stream for the duration of one fetch. OnNotebooks reconciles
 * each delivered list against the current collection, removing, adding or updating entries. The
 * remaining methods add or update a notebook locally and in the store, gate creating more
 * notebooks on subscription and connectivity, and navigate to a notebook's screen.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using MobileCore.Core.ViewModels;
using ScatterNote.Data.ReactiveModels;
using ScatterNote.Data.DataStores;
using MobileCore.Core.Container;
using ScatterNote.Data.Interfaces;
using System.Collections.Generic;
using ScatterNote.Core.Routing;
using ScatterNote.Core.Routing.Parameters;
using MobileCore.Core.Helpers;
using Xamarin.Essentials;

namespace ScatterNote.Core.ViewModels
{
    public class NotebooksViewModel : BaseViewModel, IAddViewModel<NotebookReactiveModel>, IUpdateViewModel<NotebookReactiveModel>
    {
        private IDataStore dataStore => DependencyContainer.Get<IDataStore>();

        /// <summary>
        /// The same collection instance is kept and edited in place, so bound views see individual
        /// adds and removes.
        /// </summary>
        public ObservableCollection<NotebookReactiveModel> Notebooks { private set; get; } = new ObservableCollection<NotebookReactiveModel>();

        public override async Task Start()
        {
            IDisposable onGetNotebooks = null;

            try
            {
                // Subscribe to change events
                onGetNotebooks = dataStore.WhenGetNotebooks.Subscribe(OnNotebooks);

                using (new Busy(this , $"{nameof(NotebooksViewModel)}.{nameof(Start)}"))
                    await dataStore.GetNotebooks();

                await base.Start();
            }
            catch (TaskCanceledException)
            {
                // Do nothing here
            }
            catch (Exception ex)
            {
                errorService.ReportError(ex);
            }
            finally
            {
                onGetNotebooks?.Dispose();
                onGetNotebooks = null;
            }

            End();
        }

        /// <summary>
        /// A null list is ignored, whereas an empty list removes every notebook shown. Example:
        /// showing A and B, and receiving B (newer, archived) and C, removes A, then B, and adds C.
        /// </summary>
        private void OnNotebooks(IEnumerable<INotebook> notebooks)
        {
            if (notebooks == null)
                return;

            // Remove notebooks that are no longer available
            var removeNotebooks = Notebooks.Where(x => notebooks.FirstOrDefault(y => y.Id == x.Id) == null).ToList();
            foreach (var notebook in removeNotebooks)
                Notebooks.Remove(notebook);

            // Update notebooks from added and changed events
            foreach (var notebook in notebooks)
            {
                var notebookReactiveModel = Notebooks.FirstOrDefault(x => x.Id == notebook.Id);
                // Unknown notebooks are added only if they are not archived.
                if (notebookReactiveModel == null && !notebook.Archived)
                    Notebooks.Add(new NotebookReactiveModel(notebook));
                else if (notebookReactiveModel != null && notebook.Updated > notebookReactiveModel.Updated)
                {
                    if (notebook.Archived)
                        Notebooks.Remove(notebookReactiveModel);
                    else
                        notebookReactiveModel.Copy(notebook);
                }
            }
        }

        public async Task AddModel(NotebookReactiveModel notebook)
        {
            try
            {
                using (new Busy(this , $"{nameof(NotebooksViewModel)}.{nameof(AddModel)}"))
                {
                    notebook.Updated = DateTime.Now;
                    // Added to the visible list before the store call completes, then opened on
                    // its own screen.
                    Notebooks.Add(notebook);
                    await dataStore.AddNotebook(notebook);

                    NavigateToNotebook(notebook);
                }
            }
            catch (TaskCanceledException)
            {
                // Do nothing here
            }
            catch (Exception ex)
            {
                errorService.ReportError(ex);
            }
        }

        /// <summary>
        /// The first notebook is always allowed. After that, creation needs a subscription; offline
        /// users get a toast instead of the subscription prompt. Example: one notebook, no
        /// subscription, online → prompt shown, returns false.
        /// </summary>
        public bool CanCreateNotebook()
        {
            if (HasSubscription)
                return true;

            if (Notebooks.Count < 1)
                return true;

            if (Connectivity.NetworkAccess != NetworkAccess.Internet)
            {
                toast.ShowToast("Must be online to create notebooks");
                return false;
            }

            ShowSubscriptionMessage("Creating more new notebooks requires a Premium subscription.");
            return false;
        }

        public async Task UpdateModel(NotebookReactiveModel notebook)
        {
            try
            {
                using (new Busy(this , $"{nameof(NotebooksViewModel)}.{nameof(UpdateModel)}"))
                {
                    notebook.Updated = DateTime.Now;
                    await dataStore.UpdateNotebook(notebook);
                }
            }
            catch (TaskCanceledException)
            {
                // Do nothing here
            }
            catch (Exception ex)
            {
                errorService.ReportError(ex);
            }
        }

        public void NavigateToNotebook(INotebook notebook)
        {
            var navParams = new NotebookParameters(notebook);
            router.NavigateTo(Screen.Notebook.ToString(), ScreenPresentationHandler, navParams);
        }
    }
}
