/*
 * Loads one note and its detail for editing, saves edits and archives notes. Start subscribes to
 * the data store's note and detail streams, reads the note id from the cache and asks the store to
 * fetch that note. OnNote then builds or refreshes Note, and either fetches the linked detail or
 * creates and links a new one through AddNoteDetail. Every save stamps Updated with local time,
 * and an incoming copy replaces local state only when its Updated is later. The subscriptions last
 * only until Start finishes, and End runs afterwards.
 */
using MobileCore.Core.Extensions;
using MobileCore.Core.Helpers;
using MobileCore.Core.Services.Interfaces;
using ScatterNote.Data.DataStores;
using ScatterNote.Data.Interfaces;
using ScatterNote.Data.ReactiveModels;
using System;
using System.Reactive.Linq;
using System.Threading.Tasks;

namespace ScatterNote.Core.ViewModels
{
    public class NoteViewModel : MobileCore.Core.ViewModels.BaseViewModel,
        MobileCore.Core.ViewModels.IUpdateViewModel<NoteReactiveModel>
    {
        private NoteReactiveModel note;
        public NoteReactiveModel Note
        {
            get { return note; }
            private set { SetProperty(ref note, value); }
        }

        private NoteDetailReactiveModel noteDetail;  
        public NoteDetailReactiveModel NoteDetail
        {
            get { return noteDetail; }
            private set { SetProperty(ref noteDetail, value); }
        }

        /// <summary>
        /// This is resolved from the container on every access, not cached in a field.
        /// </summary>
        private IDataStore dataStore =>
            MobileCore.Core.Container.DependencyContainer.Get<IDataStore>();
        

        public NoteViewModel()
        {

        }

        public async override Task Start()
        {
            // These are declared outside the try so that finally can dispose whichever
            // subscriptions were made, even if subscribing or loading throws.
            IDisposable noteChanged = null;
            IDisposable noteDetailChanged = null;
            try
            {
                // The subscriptions are made before GetNote so that results of the fetch reach
                // OnNote and OnNoteDetail, because GetNote delivers its data only through these
                // streams.
                noteChanged = dataStore.WhenGetNote.Subscribe(OnNote);
                noteDetailChanged = dataStore.WhenGetNoteDetail.Subscribe(OnNoteDetail);

                using (new Busy(this, "NoteViewModel.Start"))
                {
                    await GetNote();
                    await base.Start();
                }
            }
            catch (System.Threading.Tasks.TaskCanceledException) { }
            catch (Exception ex)
            {
                errorService.ReportError(ex);
            }
            finally
            {
                noteChanged?.Dispose();
                noteChanged = null;
                noteDetailChanged?.Dispose();
                noteDetailChanged = null;
            }

            // End runs whether loading succeeded, was cancelled or failed.
            End();
        }

        public async Task UpdateNote(string title, string detail,
            string fullText)
        {
            try
            {
                using (new Busy(this, "NoteViewModel.UpdateNote(string title, string fullText)"))
                {
                    // This makes sure NoteDetail exists, creating and linking one if needed,
                    // before FullText is set on it. It requires Note to be already loaded.
                    await AddNoteDetail();

                    Note.Name = title;
                    Note.Description = detail;
                    NoteDetail.FullText = fullText;
                    
                    await UpdateNote(Note);
                    await UpdateNoteDetail(NoteDetail);
                }
            }
            catch (System.Threading.Tasks.TaskCanceledException) { }
            catch (Exception ex) { errorService.ReportError(ex); }

            // The screen is left even when saving failed, because errors are reported and
            // swallowed above.
            ExitScreen();
        }

        public async Task ArchiveNote(NoteReactiveModel note)
        {
            // Offline, the method returns before changing anything and stays on the screen.
            if (Xamarin.Essentials.Connectivity.NetworkAccess !=
                Xamarin.Essentials.NetworkAccess.Internet)
            {
                toast.ShowToast("Must be online to archive notes");
                return;
            }

            try
            {
                using (new Busy(this, "NoteViewModel.ArchiveNote"))
                {
                    // The flag is set on the model passed in, which need not be the Note loaded by
                    // this view model.
                    note.Archived = true;
                    await UpdateNote(note);
                }
            }
            catch (System.Threading.Tasks.TaskCanceledException) { }
            catch (Exception ex) { errorService.ReportError(ex); }

            ExitScreen();
        }

        /// <summary>
        /// Unlike UpdateNote and ArchiveNote, this saves without leaving the screen.
        /// </summary>
        public async Task UpdateModel(NoteReactiveModel model)
        {
            try
            {
                using (new Busy(this, "NoteViewModel.UpdateModel"))
                {
                    await UpdateNote(model);
                }
            }
            catch (System.Threading.Tasks.TaskCanceledException) { }
            catch (Exception ex) { errorService.ReportError(ex); }
        }


        async Task GetNote()
        {
            // The note id comes from the cache under a fixed key, and the loaded note arrives
            // through the WhenGetNote subscription, not as a return value.
            string noteId = cacheService.GetObject<string>(
                "NoteIdKey");
            await dataStore.GetNote(noteId);
        }

        /// <summary>
        /// This is async void because an observable invokes it, so every exception has to be caught
        /// here.
        /// </summary>
        async void OnNote(INote obj)
        {
            try
            {
                if (Note == null)
                {
                    Note = new NoteReactiveModel(obj);
                }
                else if (obj.Updated > Note.Updated)
                {
                    // Copy updates the existing instance in place. A copy whose Updated is equal
                    // or older is ignored.
                    Note.Copy(obj);
                }

                if (!string.IsNullOrEmpty(Note.NoteDetailId))
                {
                    // This extra subscription lasts only while the detail is fetched. With Start's
                    // own subscription active, OnNoteDetail can run twice for one result, and the
                    // second call changes nothing because Updated is not later.
                    using (dataStore.WhenGetNoteDetail.Subscribe(OnNoteDetail))
                    await dataStore.GetNoteDetail(Note.NoteDetailId);
                }
                else
                {
                    await AddNoteDetail();
                }
            }
            catch (System.Threading.Tasks.TaskCanceledException) { }
            catch (Exception ex) { errorService.ReportError(ex); }
        }

        void OnNoteDetail(INoteDetail obj)
        {
            // Null results from the detail stream are ignored.
            if (obj != null)
            {
                if (NoteDetail == null)
                {
                    NoteDetail = new NoteDetailReactiveModel(obj);
                }
                else if (obj.Updated > NoteDetail.Updated)
                {
                    NoteDetail.Copy(obj);
                }
            }
        }

        async Task AddNoteDetail()
        {
            // A new detail is created only once, and an existing one is left untouched.
            if (NoteDetail == null)
            {
                NoteDetail = new NoteDetailReactiveModel
                {
                    Updated = DateTime.Now
                };
                // The detail is stored first so that it has an Id, then the note records that Id
                // and is saved.
                await dataStore.AddNoteDetail(NoteDetail);
                Note.NoteDetailId = noteDetail.Id;
                await UpdateNote(Note);
            }
        }

        Task UpdateNote(NoteReactiveModel model)
        {
            // Local time is used, and these stamps are what OnNote and OnNoteDetail compare
            // incoming copies against.
            model.Updated = DateTime.Now;
            return dataStore.UpdateNote(model);
        }

        Task UpdateNoteDetail(NoteDetailReactiveModel model)
        {
            model.Updated = DateTime.Now;
            return dataStore.UpdateNoteDetail(model);
        }
    }
}
