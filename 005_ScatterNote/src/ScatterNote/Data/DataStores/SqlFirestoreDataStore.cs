/*
 * Serves notebooks, notes, note details, connections and connection details from two IRepository
 * stores: a local SQL store and a Firestore store. Read results go out through Rx subjects instead
 * of return values. Each Get method reads SQL first and emits that copy, then reads Firestore,
 * emits it too, and calls the matching Propogate method to write the newer side, by Updated, over
 * the older. Add, update and delete calls write Firestore first and then SQL, so the local write
 * still runs when the online one fails. NoInternetException from the guarded calls is dropped
 * silently, other exceptions there go to the error service, and SQL calls outside the try blocks
 * throw to the caller.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Subjects;
using System.Threading.Tasks;
using MobileCore.Core.Container;
using MobileCore.Core.Services;
using MobileCore.Core.Services.Interfaces;
using ScatterNote.Data.Interfaces;
using ScatterNote.Data.Repositories;

namespace ScatterNote.Data.DataStores
{

    /// <summary>
    /// Callers should subscribe to a When* observable before calling the matching Get method,
    /// because a plain Subject does not replay values emitted before subscription.
    /// </summary>
    public class SqlFirestoreDataStore : IDataStore
    {
        /// <summary>
        /// Resolved from DependencyContainer on every access rather than stored, so whatever
        /// service is registered at call time receives the report.
        /// </summary>
        protected IErrorService errorService => DependencyContainer.Get<IErrorService>();
        /// <summary>
        /// Loggedin reads IsLoggedIn through this container lookup, not through the authService
        /// argument of the three-argument constructor; that argument is used only to attach the
        /// event handlers.
        /// </summary>
        protected IAuthService authService => DependencyContainer.Get<IAuthService>();


        #region Subjects

        /// <summary>
        /// Each Get method can call OnNext twice on its subject, first with the SQL copy and then
        /// with the Firestore copy, so subscribers should expect the cached value to be followed by
        /// the online one.
        /// </summary>
        private readonly Subject<IEnumerable<INotebook>> whenGetNotebooks = new Subject<IEnumerable<INotebook>>();
        /// <summary>
        /// Exposed only as IObservable so outside code can subscribe but cannot push values into
        /// the subject.
        /// </summary>
        public IObservable<IEnumerable<INotebook>> WhenGetNotebooks => whenGetNotebooks;

        private readonly Subject<INotebook> whenGetNotebook = new Subject<INotebook>();
        public IObservable<INotebook> WhenGetNotebook => whenGetNotebook;


        /// <summary>
        /// Receives whole note lists from GetNotes; single notes go to whenGetNote, whenGetNote1 or
        /// whenGetNote2 depending on which GetNote variant was called.
        /// </summary>
        private readonly Subject<IEnumerable<INote>> whenGetNotes = new Subject<IEnumerable<INote>>();
        public IObservable<IEnumerable<INote>> WhenGetNotes => whenGetNotes;

        private readonly Subject<INote> whenGetNote = new Subject<INote>();
        public IObservable<INote> WhenGetNote => whenGetNote;

        /// <summary>
        /// Filled only by GetNote1, so its subscribers never see results requested through GetNote
        /// or GetNote2.
        /// </summary>
        private readonly Subject<INote> whenGetNote1 = new Subject<INote>();
        public IObservable<INote> WhenGetNote1 => whenGetNote1;

        /// <summary>
        /// Filled only by GetNote2; it works the same way as the other two single-note subjects.
        /// </summary>
        private readonly Subject<INote> whenGetNote2 = new Subject<INote>();
        public IObservable<INote> WhenGetNote2 => whenGetNote2;


        private readonly Subject<INoteDetail> whenGetNoteDetail = new Subject<INoteDetail>();
        public IObservable<INoteDetail> WhenGetNoteDetail => whenGetNoteDetail;

        /// <summary>
        /// Receives the full connection list of one notebook; GetConnection emits single items on
        /// whenGetConnection instead.
        /// </summary>
        private readonly Subject<IEnumerable<IConnection>> whenGetConnections = new Subject<IEnumerable<IConnection>>();
        public IObservable<IEnumerable<IConnection>> WhenGetConnections => whenGetConnections;

        private readonly Subject<IConnection> whenGetConnection = new Subject<IConnection>();
        public IObservable<IConnection> WhenGetConnection => whenGetConnection;

        private readonly Subject<IConnectionDetail> whenGetConnectionDetail = new Subject<IConnectionDetail>();
        public IObservable<IConnectionDetail> WhenGetConnectionDetail => whenGetConnectionDetail;

        #endregion

        #region Configure Repositories

        /// <summary>
        /// Set only in the constructors. Whether Loggedin and Clear do anything depends on this
        /// being the concrete SqlRepository type.
        /// </summary>
        public IRepository SqlRepository { get; }
        public IRepository FirestoreRepository { get; }


        /// <summary>
        /// Builds both stores itself. Unlike the three-argument constructor, it attaches no login
        /// or logout handlers, so Loggedin and Clear run here only when called directly.
        /// </summary>
        public SqlFirestoreDataStore()
        {
            // If we did not provide a sql repository, then we will use the defaults!
            var sql = new SqlRepository(Constants.DatabaseName);
            // Initialize is called before the instance is stored in the property.
            sql.Initialize();
            SqlRepository = sql;

            FirestoreRepository = new FirestoreRepository();
        }

        /// <summary>
        /// Uses the injected stores and attaches Loggedin and Clear, through the handlers below, to
        /// the given service's login and logout events.
        /// </summary>
        public SqlFirestoreDataStore(IRepository sql, IRepository firestore, IAuthService authService)
        {
            this.SqlRepository = sql;
            this.FirestoreRepository = firestore;

            authService.OnLoggedIn += AuthService_OnLoggedIn;
            authService.OnLoggedOut += AuthService_OnLoggedOut;
        }


        /// <summary>
        /// Same as the previous constructor but without event wiring, so the owner must call
        /// Loggedin and Clear itself.
        /// </summary>
        public SqlFirestoreDataStore(IRepository sqlRepo, IRepository firestoreRepo)
        {
            this.SqlRepository = sqlRepo;
            this.FirestoreRepository = firestoreRepo;
        }

        private void AuthService_OnLoggedIn(object sender, EventArgs e)
        {
            Loggedin();
        }

        /// <summary>
        /// Does nothing unless the container's auth service reports IsLoggedIn and SqlRepository is
        /// the concrete SqlRepository. In that case Initialize runs again on the existing instance;
        /// a new repository is not created.
        /// </summary>
        public void Loggedin()
        {
            if (authService.IsLoggedIn)
            {
                // We don't wanna do anythign without the sql
                if (SqlRepository is SqlRepository sql)
                {
                    // Lets see if the database changed and update it if so
                    sql.Initialize();
                }
            }
        }

        private void AuthService_OnLoggedOut(object sender, EventArgs e)
        {
            Clear();
        }

        /// <summary>
        /// Only the concrete SqlRepository is cleared. Firestore data, and any other IRepository
        /// implementation injected as the SQL store, are left untouched.
        /// </summary>
        public void Clear()
        {
            // We don't wanna do anythign without the sql
            if (SqlRepository is SqlRepository sql)
            {
                sql.Clear();
            }
        }
        #endregion

        #region Notebooks        
        /// <summary>
        /// Emits the cached list, then the Firestore list, then reconciles each Firestore notebook
        /// with the cached notebook that has the same Id.
        /// </summary>
        public async Task GetNotebooks()
        {
            // Outside the try block, so a failure reading SQL throws to the caller before anything
            // is emitted.
            var cachedNotebooks = await SqlRepository.GetNotebooks();
            // A null cache result emits nothing, and subscribers then see only the Firestore list,
            // if there is one.
            if (cachedNotebooks != null)
            {
                whenGetNotebooks.OnNext(cachedNotebooks);
            }

            // Now see if we can get it on firestore
            try
            {
                // A NoInternetException here is swallowed with no report, which leaves subscribers
                // with only the cached emission.
                var firestoreNotebooks = await FirestoreRepository.GetNotebooks();
                if (firestoreNotebooks != null)
                {
                    whenGetNotebooks.OnNext(firestoreNotebooks);

                    // Now compare the notebooks and see if we need to update caches / online
                    foreach (var firestoreNotebook in firestoreNotebooks)
                    {
                        // cachedNotebooks may be null, in which case ?. yields null and the online
                        // notebook is added to SQL. Example: the cache holds a and b and Firestore
                        // holds b and c; b is compared by Updated, c is added locally, and a stays
                        // as it is because only Firestore items are iterated.
                        var cachedNotebook = cachedNotebooks?.FirstOrDefault(x => x.Id == firestoreNotebook.Id);
                        // Awaited one at a time, so a failure on one notebook skips the rest of
                        // the loop and jumps to the catch blocks.
                        await PropogateNotebookChanges(cachedNotebook, firestoreNotebook);
                    }
                }


            }
            catch (NoInternetException) { }
            catch (Exception ex)
            {
                // Any other failure, including SQL writes inside the loop, is reported and not
                // rethrown, so GetNotebooks still completes normally.
                errorService.ReportError(ex);
            }
        }

        /// <summary>
        /// The same cache-then-online flow as GetNotebooks, for one notebook id.
        /// </summary>
        public async Task GetNotebook(string notebookId)
        {

            var sqlNotebook = await SqlRepository.GetNotebook(notebookId);
            if (sqlNotebook != null)
            {
                whenGetNotebook.OnNext(sqlNotebook);
            }

            try
            {
                var onlineNotebook = await FirestoreRepository.GetNotebook(notebookId);
                if (onlineNotebook != null)
                {
                    whenGetNotebook.OnNext(onlineNotebook);
                }

                // Called even when onlineNotebook is null. With online null, none of the branches
                // in PropogateNotebookChanges match, so nothing is written.
                await PropogateNotebookChanges(sqlNotebook, onlineNotebook);
            }
            catch (NoInternetException) { }
            catch (Exception ex)
            {
                errorService.ReportError(ex);
            }

        }
        /// <summary>
        /// Picks one sync direction from the two Updated values. Because &amp;&amp; binds tighter
        /// than ||, each test reads as "one side null and the other set" or a direct comparison.
        /// Example: cache 5 and online 8 writes online into SQL; cache 8 and online 5 pushes the
        /// cache to Firestore; equal values write nothing.
        /// </summary>
        protected async Task PropogateNotebookChanges(INotebook cache, INotebook online)
        {
            // Update the cache if online has a more recent notebook
            if (cache == null && online != null)
            {
                // A notebook that exists only online is added to SQL rather than updated, since
                // there is no local row yet.
                await SqlRepository.AddNotebook(online);
            }
            else if (cache != null && online != null && (cache.Updated == null && online.Updated != null || cache.Updated < online.Updated))
            {
                await SqlRepository.UpdateNotebook(online);
            }
            // Update online if the cache has a more recent notebook
            else if (cache != null && online != null && (cache.Updated != null && online.Updated == null || cache.Updated > online.Updated))
            {
                // The local copy overwrites Firestore. This branch is the only way a notebook read
                // writes to Firestore.
                await FirestoreRepository.UpdateNotebook(cache);
            }
        }

        /// <summary>
        /// The Firestore add is tried first; whatever happens there, the SQL add still runs, and an
        /// exception from that add reaches the caller.
        /// </summary>
        public async Task AddNotebook(INotebook notebook)
        {
            try
            {
                await FirestoreRepository.AddNotebook(notebook);
            }
            catch (NoInternetException) { }
            catch (Exception ex)
            {
                errorService.ReportError(ex);
            }

            await SqlRepository.AddNotebook(notebook);
        }

        /// <summary>
        /// Same order as AddNotebook: Firestore update guarded, then an unguarded SQL update.
        /// </summary>
        public async Task UpdateNotebook(INotebook notebook)
        {
            try
            {
                await FirestoreRepository.UpdateNotebook(notebook);
            }
            catch (NoInternetException) { }
            catch (Exception ex)
            {
                errorService.ReportError(ex);
            }

            await SqlRepository.UpdateNotebook(notebook);
        }

        /// <summary>
        /// Deletes online first, then locally. An offline delete therefore removes only the SQL
        /// row.
        /// </summary>
        public async Task DeleteNotebook(string notebookId)
        {
            try
            {
                await FirestoreRepository.DeleteNotebook(notebookId);
            }
            catch (NoInternetException) { }
            catch (Exception ex)
            {
                errorService.ReportError(ex);
            }

            await SqlRepository.DeleteNotebook(notebookId);


        }
        #endregion

        #region Notes
        /// <summary>
        /// Unlike GetNotebooks, the reconcile loop sits outside the null check and walks an empty
        /// sequence when Firestore returns null.
        /// </summary>
        public async Task GetNotes(string notebookId)
        {
            // Throws to the caller if SQL fails, because this read is outside the try block.
            var cachedNotes = await SqlRepository.GetNotes(notebookId);
            if (cachedNotes != null)
            {
                whenGetNotes.OnNext(cachedNotes);
            }

            // Now see if we can get it on firestore
            try
            {
                var firestoreNotes = await FirestoreRepository.GetNotes(notebookId);
                if (firestoreNotes != null)
                {
                    whenGetNotes.OnNext(firestoreNotes);
                }

                // Now compare the notes and see if we need to update caches / online
                foreach (var firestoreNote in firestoreNotes ?? Enumerable.Empty<INote>())
                {
                    // cachedNotes may be null; then every Firestore note is treated as new and
                    // added to SQL.
                    var cachedNote = cachedNotes?.FirstOrDefault(x => x.Id == firestoreNote.Id);
                    // notebookId is passed so that a note missing from the cache is added under
                    // this notebook.
                    await PropogateNoteChanges(notebookId, cachedNote, firestoreNote);
                }
            }
            catch (NoInternetException) { }
            catch (Exception ex)
            {
                errorService.ReportError(ex);
            }
        }
        /// <summary>
        /// GetNote, GetNote1 and GetNote2 all run GoGetNote and differ only in which subject
        /// receives the results.
        /// </summary>
        public Task GetNote(string noteId)
        {
            return GoGetNote(noteId, whenGetNote);
        }

        public Task GetNote1(string noteId)
        {
            return GoGetNote(noteId, whenGetNote1);
        }

        public Task GetNote2(string noteId)
        {
            return GoGetNote(noteId, whenGetNote2);
        }

        /// <summary>
        /// Reconciliation happens only when Firestore returned a note. It uses the NotebookId
        /// carried by that note, because only the note id is known here.
        /// </summary>
        private async Task GoGetNote(string noteId, Subject<INote> whenNote)
        {
            var cached = await SqlRepository.GetNote(noteId);
            if (cached != null)
            {
                whenNote.OnNext(cached);
            }

            try
            {
                var firestoreNote = await FirestoreRepository.GetNote(noteId);
                if (firestoreNote != null)
                {
                    whenNote.OnNext(firestoreNote);
                    await PropogateNoteChanges(firestoreNote.NotebookId, cached, firestoreNote);
                }

            }
            catch (NoInternetException) { }
            catch (Exception ex)
            {
                errorService.ReportError(ex);
            }
        }
        /// <summary>
        /// Same three-way rule as PropogateNotebookChanges. notebookId is used only when the note
        /// is added to SQL.
        /// </summary>
        protected async Task PropogateNoteChanges(string notebookId, INote cache, INote online)
        {
            // Update the cache if online has a more recent note
            if (cache == null && online != null)
            {
                await SqlRepository.AddNote(notebookId, online);
            }
            else if (cache != null && online != null && (cache.Updated == null && online.Updated != null || cache.Updated < online.Updated))
            {
                await SqlRepository.UpdateNote(online);
            }
            // Update online if the cache has a more recent note
            else if (cache != null && online != null && (cache.Updated != null && online.Updated == null || cache.Updated > online.Updated))
            {
                await FirestoreRepository.UpdateNote(cache);
            }
        }
        #endregion


        /// <summary>
        /// Firestore add is guarded, then the SQL add is unguarded. Both receive the same
        /// notebookId and note instance.
        /// </summary>
        public async Task AddNote(string notebookId, INote note)
        {
            try
            {
                await FirestoreRepository.AddNote(notebookId, note);
            }
            catch (NoInternetException) { }
            catch (Exception ex)
            {
                errorService.ReportError(ex);
            }

            await SqlRepository.AddNote(notebookId, note);
        }

        /// <summary>
        /// Same Firestore-then-SQL order as the other update methods.
        /// </summary>
        public async Task UpdateNote(INote note)
        {
            try
            {
                await FirestoreRepository.UpdateNote(note);
            }
            catch (NoInternetException) { }
            catch (Exception ex)
            {
                errorService.ReportError(ex);
            }

            await SqlRepository.UpdateNote(note);
        }

        /// <summary>
        /// Position changes go through dedicated UpdateNotePosition calls on both stores rather
        /// than a full UpdateNote.
        /// </summary>
        public async Task UpdateNotePosition(INote note)
        {
            try
            {
                await FirestoreRepository.UpdateNotePosition(note);
            }
            catch (NoInternetException) { }
            catch (Exception ex)
            {
                errorService.ReportError(ex);
            }

            await SqlRepository.UpdateNotePosition(note);
        }

        /// <summary>
        /// An offline delete removes only the local note; Firestore keeps it.
        /// </summary>
        public async Task DeleteNote(string noteId)
        {
            try
            {
                await FirestoreRepository.DeleteNote(noteId);
            }
            catch (NoInternetException) { }
            catch (Exception ex)
            {
                errorService.ReportError(ex);
            }

            await SqlRepository.DeleteNote(noteId);
        }

        #region NoteDetails
        /// <summary>
        /// No parent id is involved: the detail is added or updated in SQL on its own.
        /// </summary>
        public async Task GetNoteDetail(string noteDetailId)
        {
            var cached = await SqlRepository.GetNoteDetail(noteDetailId);
            if (cached != null)
            {
                whenGetNoteDetail.OnNext(cached);
            }

            try
            {
                var firestoreNoteDetail = await FirestoreRepository.GetNoteDetail(noteDetailId);
                if (firestoreNoteDetail != null)
                {
                    whenGetNoteDetail.OnNext(firestoreNoteDetail);
                    // Runs only when Firestore returned a detail. cached may be null, which leads
                    // to an SQL add.
                    await PropogateNoteDetailChanges(cached, firestoreNoteDetail);
                }

            }
            catch (NoInternetException) { }
            catch (Exception ex)
            {
                errorService.ReportError(ex);
            }
        }
        /// <summary>
        /// Same decision order as the other Propogate methods: add when the cache is missing, then
        /// online newer, then cache newer.
        /// </summary>
        protected async Task PropogateNoteDetailChanges(INoteDetail cache, INoteDetail online)
        {
            // Update the cache if online has a more recent note detail
            if (cache == null && online != null)
            {
                await SqlRepository.AddNoteDetail(online);
            }
            else if (cache != null && online != null && (cache.Updated == null && online.Updated != null || cache.Updated < online.Updated))
            {
                await SqlRepository.UpdateNoteDetail(online);
            }
            // Update online if the cache has a more recent note detail
            else if (cache != null && online != null && (cache.Updated != null && online.Updated == null || cache.Updated > online.Updated))
            {
                await FirestoreRepository.UpdateNoteDetail(cache);
            }
        }
        #endregion

        #region Modifying NoteDetails
        /// <summary>
        /// Firestore add is guarded, then an SQL add that may throw to the caller.
        /// </summary>
        public async Task AddNoteDetail(INoteDetail noteDetail)
        {
            try
            {
                await FirestoreRepository.AddNoteDetail(noteDetail);
            }
            catch (NoInternetException) { }
            catch (Exception ex)
            {
                errorService.ReportError(ex);
            }

            await SqlRepository.AddNoteDetail(noteDetail);
        }

        /// <summary>
        /// Same guarded-online, unguarded-local order.
        /// </summary>
        public async Task UpdateNoteDetail(INoteDetail noteDetail)
        {
            try
            {
                await FirestoreRepository.UpdateNoteDetail(noteDetail);
            }
            catch (NoInternetException) { }
            catch (Exception ex)
            {
                errorService.ReportError(ex);
            }

            await SqlRepository.UpdateNoteDetail(noteDetail);
        }

        /// <summary>
        /// Offline deletes reach only the SQL store.
        /// </summary>
        public async Task DeleteNoteDetail(string noteDetailId)
        {
            try
            {
                await FirestoreRepository.DeleteNoteDetail(noteDetailId);
            }
            catch (NoInternetException) { }
            catch (Exception ex)
            {
                errorService.ReportError(ex);
            }

            await SqlRepository.DeleteNoteDetail(noteDetailId);
        }
        #endregion

        #region Connections
        /// <summary>
        /// Mirrors GetNotes: it emits cached then online connections, and reconciles only the
        /// Firestore items by Id.
        /// </summary>
        public async Task GetConnections(string notebookId)
        {
            var cached = await SqlRepository.GetConnections(notebookId);
            if (cached != null)
            {
                whenGetConnections.OnNext(cached);
            }

            // Now see if we can get it on firestore
            try
            {
                var firestore = await FirestoreRepository.GetConnections(notebookId);
                if (firestore != null)
                {
                    whenGetConnections.OnNext(firestore);
                }

                // Now compare the connections and see if we need to update caches / online
                foreach (var item in firestore ?? Enumerable.Empty<IConnection>())
                {
                    // cached may be null, so every online connection is then added to SQL under
                    // notebookId.
                    var cachedItem = cached?.FirstOrDefault(x => x.Id == item.Id);
                    await PropogateConnectionChanges(notebookId, cachedItem, item);
                }
            }
            catch (NoInternetException) { }
            catch (Exception ex)
            {
                errorService.ReportError(ex);
            }
        }

        /// <summary>
        /// Same flow as GoGetNote, reconciling under the NotebookId of the Firestore connection.
        /// </summary>
        public async Task GetConnection(string connectionId)
        {
            var cached = await SqlRepository.GetConnection(connectionId);
            if (cached != null)
            {
                whenGetConnection.OnNext(cached);
            }

            try
            {
                var firestoreConnection = await FirestoreRepository.GetConnection(connectionId);
                if (firestoreConnection != null)
                {
                    whenGetConnection.OnNext(firestoreConnection);
                    await PropogateConnectionChanges(firestoreConnection.NotebookId, cached, firestoreConnection);
                }

            }
            catch (NoInternetException) { }
            catch (Exception ex)
            {
                errorService.ReportError(ex);
            }
        }
        /// <summary>
        /// notebookId matters only for the SQL add branch; the update branches take the item alone.
        /// </summary>
        protected async Task PropogateConnectionChanges(string notebookId, IConnection cache, IConnection online)
        {
            // Update the cache if online has a more recent connection
            if (cache == null && online != null)
            {
                await SqlRepository.AddConnection(notebookId, online);
            }
            else if (cache != null && online != null && (cache.Updated == null && online.Updated != null || cache.Updated < online.Updated))
            {
                await SqlRepository.UpdateConnection(online);
            }
            // Update online if the cache has a more recent connection
            else if (cache != null && online != null && (cache.Updated != null && online.Updated == null || cache.Updated > online.Updated))
            {
                await FirestoreRepository.UpdateConnection(cache);
            }
        }

        /// <summary>
        /// Firestore add first, then SQL, with the same notebookId.
        /// </summary>
        public async Task AddConnection(string notebookId, IConnection connection)
        {
            try
            {
                await FirestoreRepository.AddConnection(notebookId, connection);
            }
            catch (NoInternetException) { }
            catch (Exception ex)
            {
                errorService.ReportError(ex);
            }

            await SqlRepository.AddConnection(notebookId, connection);
        }

        /// <summary>
        /// Guarded Firestore update, then an unguarded SQL update.
        /// </summary>
        public async Task UpdateConnection(IConnection connection)
        {
            try
            {
                await FirestoreRepository.UpdateConnection(connection);
            }
            catch (NoInternetException) { }
            catch (Exception ex)
            {
                errorService.ReportError(ex);
            }

            await SqlRepository.UpdateConnection(connection);
        }

        /// <summary>
        /// An offline delete leaves the Firestore copy in place and removes only the local row.
        /// </summary>
        public async Task DeleteConnection(string connectionId)
        {
            try
            {
                await FirestoreRepository.DeleteConnection(connectionId);
            }
            catch (NoInternetException) { }
            catch (Exception ex)
            {
                errorService.ReportError(ex);
            }

            await SqlRepository.DeleteConnection(connectionId);
        }
        #endregion

        #region ConnectionDetails
        /// <summary>
        /// Cache-then-online read of one connection detail. Reconciliation runs only when Firestore
        /// returned a value.
        /// </summary>
        public async Task GetConnectionDetail(string connectionDetailId)
        {
            var cached = await SqlRepository.GetConnectionDetail(connectionDetailId);
            if (cached != null)
            {
                whenGetConnectionDetail.OnNext(cached);
            }

            try
            {
                var firestoreConnectionDetail = await FirestoreRepository.GetConnectionDetail(connectionDetailId);
                if (firestoreConnectionDetail != null)
                {
                    whenGetConnectionDetail.OnNext(firestoreConnectionDetail);
                    await PropogateConnectionDetailChanges(cached, firestoreConnectionDetail);
                }

            }
            catch (NoInternetException) { }
            catch (Exception ex)
            {
                errorService.ReportError(ex);
            }
        }
        /// <summary>
        /// Same three-way rule; the cache is sent to Firestore only when it is strictly newer or
        /// online has no Updated value.
        /// </summary>
        protected async Task PropogateConnectionDetailChanges(IConnectionDetail cache, IConnectionDetail online)
        {
            // Update the cache if online has a more recent connection detail
            if (cache == null && online != null)
            {
                await SqlRepository.AddConnectionDetail(online);
            }
            else if (cache != null && online != null && (cache.Updated == null && online.Updated != null || cache.Updated < online.Updated))
            {
                await SqlRepository.UpdateConnectionDetail(online);
            }
            // Update online if the cache has a more recent connection detail
            else if (cache != null && online != null && (cache.Updated != null && online.Updated == null || cache.Updated > online.Updated))
            {
                await FirestoreRepository.UpdateConnectionDetail(cache);
            }
        }
        #endregion


        #region Modifying ConnectionDetails
        /// <summary>
        /// Guarded Firestore add, then an SQL add that throws to the caller on failure.
        /// </summary>
        public async Task AddConnectionDetail(IConnectionDetail connectionDetail)
        {
            try
            {
                await FirestoreRepository.AddConnectionDetail(connectionDetail);
            }
            catch (NoInternetException) { }
            catch (Exception ex)
            {
                errorService.ReportError(ex);
            }

            await SqlRepository.AddConnectionDetail(connectionDetail);
        }

        /// <summary>
        /// Same order as the other update methods.
        /// </summary>
        public async Task UpdateConnectionDetail(IConnectionDetail connectionDetail)
        {
            try
            {
                await FirestoreRepository.UpdateConnectionDetail(connectionDetail);
            }
            catch (NoInternetException) { }
            catch (Exception ex)
            {
                errorService.ReportError(ex);
            }

            await SqlRepository.UpdateConnectionDetail(connectionDetail);
        }

        /// <summary>
        /// Deletes online first, then locally; a Firestore failure never stops the SQL delete.
        /// </summary>
        public async Task DeleteConnectionDetail(string connectionDetailId)
        {
            try
            {
                await FirestoreRepository.DeleteConnectionDetail(connectionDetailId);
            }
            catch (NoInternetException) { }
            catch (Exception ex)
            {
                errorService.ReportError(ex);
            }

            await SqlRepository.DeleteConnectionDetail(connectionDetailId);
        }
        #endregion
    }
}
