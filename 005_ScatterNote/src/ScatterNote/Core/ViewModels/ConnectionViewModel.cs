/*
 * Loads one connection, its detail record and its two end notes from the data store into reactive
 * models, and saves the user's edits back. Start subscribes to the store's connection, detail and
 * note streams and then asks for the connection whose id is cached. OnConnection then requests the
 * detail and both notes, or creates a detail record if the connection has none. Each handler
 * builds its model on the first result and afterwards copies in a result only when its Updated
 * stamp is newer. Every save restamps Updated with the local time before writing to the store.
 */
using System;
using System.Threading.Tasks;
using MobileCore.Core.ViewModels;
using ScatterNote.Data.DataStores;
using ScatterNote.Data.Interfaces;
using ScatterNote.Data.ReactiveModels;
using MobileCore.Core.Container;
using ReactiveUI;
using MobileCore.Core.Helpers;
using Xamarin.Essentials;
using Newtonsoft.Json;

namespace ScatterNote.Core.ViewModels
{
    public class ConnectionViewModel : BaseViewModel, IUpdateViewModel<ConnectionReactiveModel>
    {
        /// <summary>
        /// Resolved from the container on every access rather than held in a field.
        /// </summary>
        private IDataStore dataStore => DependencyContainer.Get<IDataStore>();

        // Data & Controls
        private ConnectionReactiveModel connection;
        public ConnectionReactiveModel Connection
        {
            private set => SetProperty(ref connection, value);
            get => connection;
        }

        private ConnectionDetailReactiveModel connectionDetail;
        public ConnectionDetailReactiveModel ConnectionDetail
        {
            private set => SetProperty(ref connectionDetail, value);
            get => connectionDetail;
        }

        private NoteReactiveModel note1;
        public NoteReactiveModel Note1
        {
            private set => SetProperty(ref note1, value);
            get => note1;
        }

        private NoteReactiveModel note2;
        public NoteReactiveModel Note2
        {
            private set => SetProperty(ref note2, value);
            get => note2;
        }

        /// <summary>
        /// Kept current by the WhenAnyValue pipeline set up in the constructor, so NoteText needs
        /// no setter.
        /// </summary>
        readonly ObservableAsPropertyHelper<string> noteText;
        public string NoteText => noteText.Value;

        public ConnectionViewModel()
        {
            // Computed properties
            this.WhenAnyValue(x => x.Note1, x => x.Note2,
                (n1, n2) => $"{n1?.Name ?? string.Empty} <-> {n2?.Name ?? string.Empty}")
                .ToProperty(this, x => x.NoteText, out noteText);
        }

        public override async Task Start()
        {
            IDisposable connectionChanged = null;
            IDisposable connectionDetailChanged = null;
            IDisposable note1Changed = null;
            IDisposable note2Changed = null;

            try
            {
                // Subscribe to change events
                connectionChanged = dataStore.WhenGetConnection.Subscribe(OnConnection);
                connectionDetailChanged = dataStore.WhenGetConnectionDetail.Subscribe(OnConnectionDetail);
                note1Changed = dataStore.WhenGetNote1.Subscribe(OnNote1);
                note2Changed = dataStore.WhenGetNote2.Subscribe(OnNote2);

                using (new Busy(this , $"{nameof(ConnectionViewModel)}.{nameof(Start)}"))
                {
                    await GetConnection();

                    await base.Start();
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
            finally
            {
                connectionChanged?.Dispose();
                connectionChanged = null;

                connectionDetailChanged?.Dispose();
                connectionDetailChanged = null;

                note1Changed?.Dispose();
                note1Changed = null;

                note2Changed?.Dispose();
                note2Changed = null;
            }

            // Runs after success, cancellation and reported errors alike, because every exception
            // is caught above.
            End();
        }

        /// <summary>
        /// Saves the edited title, description and full text, then leaves the screen even if the
        /// save failed.
        /// </summary>
        public async Task UpdateConnection(string title, string detail, string fullText)
        {
            try
            {
                using (new Busy(this , $"{nameof(ConnectionViewModel)}.{nameof(UpdateConnection)}"))
                {
                    // Save data to database
                    await AddConnectionDetail();

                    Connection.Name = title;
                    Connection.Description = detail;
                    ConnectionDetail.FullText = fullText;
                    await UpdateConnection(Connection);
                    await UpdateConnectionDetail(ConnectionDetail);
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

            // Pop this screen off the nav stack
            ExitScreen();
        }

        public async Task ArchiveConnection(ConnectionReactiveModel connection)
        {
            // Archiving is refused offline; the toast is shown and the screen stays open.
            if (Connectivity.NetworkAccess != NetworkAccess.Internet)
            {
                toast.ShowToast("Must be online to archive connections");
                return;
            }

            try
            {
                using (new Busy(this , $"{nameof(ConnectionViewModel)}.{nameof(ArchiveConnection)}"))
                {
                    connection.Archived = true;
                    await UpdateConnection(connection);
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

            // Pop this screen off the nav stack
            ExitScreen();
        }

        public async Task UpdateModel(ConnectionReactiveModel model)
        {
            try
            {
                using (new Busy(this , $"{nameof(ConnectionViewModel)}.{nameof(UpdateModel)}"))
                    await UpdateConnection(model);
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

        private async Task GetConnection()
        {
            // Reads the connection id from the cache service under ConnectionIdKey.
            var id = cacheService.GetObject<string>("ConnectionIdKey");
            await dataStore.GetConnection(id);
        }

        /// <summary>
        /// Handles a connection pushed by the store: the first one becomes Connection, and a later
        /// one is copied in only if strictly newer. For example, a stored 10:05 stamp replaces
        /// 10:00, but a second 10:00 is ignored. It then fetches the related records.
        /// </summary>
        private async void OnConnection(IConnection obj)
        {
            try
            {
                if (Connection == null)
                    Connection = new ConnectionReactiveModel(obj);
                else if (obj.Updated > Connection.Updated)
                    Connection.Copy(obj);
                    
                // This also gets the Note1 and Note2 reactive models
                if (!string.IsNullOrEmpty(Connection.ConnectionDetailId))
                    using (dataStore.WhenGetConnectionDetail.Subscribe(OnConnectionDetail))
                    await dataStore.GetConnectionDetail(Connection.ConnectionDetailId);
                else
                    await AddConnectionDetail();

                if (!string.IsNullOrEmpty(Connection.Note1Id))
                    using (dataStore.WhenGetNote1.Subscribe(OnNote1))
                    await dataStore.GetNote1(Connection.Note1Id);

                if (!string.IsNullOrEmpty(Connection.Note2Id))
                    using (dataStore.WhenGetNote2.Subscribe(OnNote2))
                    await dataStore.GetNote2(Connection.Note2Id);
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
        /// A null detail result is ignored, leaving any current detail untouched.
        /// </summary>
        private void OnConnectionDetail(IConnectionDetail obj)
        {
            if (obj != null)
            {
                if (ConnectionDetail == null)
                    ConnectionDetail = new ConnectionDetailReactiveModel(obj);
                else if (obj.Updated > ConnectionDetail.Updated)
                    ConnectionDetail.Copy(obj);
            }
        }

        /// <summary>
        /// Same merge rule as for the connection: create on first result, otherwise copy only newer
        /// data.
        /// </summary>
        private void OnNote1(INote obj)
        {
            if (Note1 == null)
                Note1 = new NoteReactiveModel(obj);
            else if (obj.Updated > Note1.Updated)
                Note1.Copy(obj);
        }

        private void OnNote2(INote obj)
        {
            if (Note2 == null)
                Note2 = new NoteReactiveModel(obj);
            else if (obj.Updated > Note2.Updated)
                Note2.Copy(obj);
        }

        /// <summary>
        /// Does nothing once ConnectionDetail exists, so repeated calls add at most one record per
        /// view model. Otherwise it adds a new detail to the store, stores its Id on the connection
        /// and saves the connection so the link persists.
        /// </summary>
        private async Task AddConnectionDetail()
        {
            if (ConnectionDetail == null)
            {
                ConnectionDetail = new ConnectionDetailReactiveModel()
                {
                    Updated = DateTime.Now
                };

                await dataStore.AddConnectionDetail(ConnectionDetail);
                Connection.ConnectionDetailId = ConnectionDetail.Id;
                await UpdateConnection(Connection);
            }
        }

        /// <summary>
        /// Stamping the local time before saving makes this copy win the newer-than checks in the
        /// handlers above.
        /// </summary>
        public Task UpdateConnection(ConnectionReactiveModel model)
        {
            model.Updated = DateTime.Now;
            return dataStore.UpdateConnection(model);
        }

        public Task UpdateConnectionDetail(ConnectionDetailReactiveModel model)
        {
            model.Updated = DateTime.Now;
            return dataStore.UpdateConnectionDetail(model);
        }
    }
}
