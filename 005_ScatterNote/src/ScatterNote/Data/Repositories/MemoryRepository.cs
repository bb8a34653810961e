/*
 * Keeps notebooks, notes, note details, connections and connection details in five in-memory
 * lists, to stand in for a real store behind IRepository. Most methods first await a fixed pause
 * and then look items up by Id with LINQ. Add methods give each item a fresh random Id before
 * storing it, and the add methods for notes and connections also stamp the owning NotebookId,
 * which the matching Get...s(notebookId) queries filter on. Updates find the stored item by Id and
 * change it in place, so callers must keep the Id they were given.
 */
using MobileCore.Data.Interfaces;

using RandomExtensions;

using ScatterNote.Data.Interfaces;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace ScatterNote.Data.Repositories {
    /// <summary>
    /// <see cref="IRepository"/> implementation using memory lists.
    /// </summary>
    public class MemoryRepository : IRepository {
        /// <summary>
        /// Seconds passed to TimeSpan.FromSeconds, so each awaited call pauses 200 ms before
        /// touching the lists.
        /// </summary>
        private const float Delay = 0.2F;

        /// <summary>
        /// The lists hold the very instances callers passed in, so a caller who changes an added
        /// object later also changes what is stored.
        /// </summary>
        private List<INotebook> Notebooks { get; set; }
        private List<INote> Notes { get; set; }
        private List<INoteDetail> NoteDetails { get; set; }
        private List<IConnection> Connections { get; set; }
        private List<IConnectionDetail> ConnectionDetails { get; set; }

        /// <summary>
        /// A single shared Random feeds every Id from NextWord(8, 16).
        /// </summary>
        private readonly Random rand = new Random();

        /// <summary>
        /// Initializes a new instance.
        /// </summary>
        public MemoryRepository() {
            Notebooks = new List<INotebook>();
            Notes = new List<INote>();
            Connections = new List<IConnection>();
            NoteDetails = new List<INoteDetail>();
            ConnectionDetails = new List<IConnectionDetail>();
        }

        #region Notebooks
        public async Task<IEnumerable<INotebook>> GetNotebooks() {
            await Task.Delay(TimeSpan.FromSeconds(Delay));

            // OrderBy is deferred, so the sort runs when the caller enumerates and sees the list
            // as it is then; adding or removing notebooks during that enumeration throws
            // InvalidOperationException.
            return Notebooks.OrderBy(x => x.Favorite)
                .ThenBy(x => x.Name);
        }

        /// <summary>
        /// Returns an already finished task with no pause, unlike the detail add methods further
        /// down; any Id the caller set is overwritten.
        /// </summary>
        public Task AddNotebook(INotebook notebook) {
            notebook.Id = rand.NextWord(8, 16);

            Notebooks.Add(notebook);

            return Task.CompletedTask;
        }

        public async Task<INotebook> GetNotebook(string notebookId) {
            await Task.Delay(TimeSpan.FromSeconds(Delay));

            return Notebooks.FirstOrDefault(x => x.Id == notebookId);
        }

        public async Task UpdateNotebook(INotebook notebook) {
            await Task.Delay(TimeSpan.FromSeconds(Delay));

            var item = Notebooks.FirstOrDefault(x => x.Id == notebook.Id);

            // When no notebook has this Id, the null check makes the call do nothing and raise no
            // error.
            item?.Copy(notebook);
        }

        public async Task DeleteNotebook(string notebookId) {
            await Task.Delay(TimeSpan.FromSeconds(Delay));

            // RemoveAll removes every notebook with the Id and ignores unknown ids; notes and
            // connections that carry this NotebookId stay in their lists.
            Notebooks.RemoveAll(x => x.Id == notebookId);
        }
        #endregion

        #region Notes
        public async Task<IEnumerable<INote>> GetNotes(string notebookId) {
            await Task.Delay(TimeSpan.FromSeconds(Delay));

            // Deferred Where over the live list, so notes added before enumeration still show up;
            // an unknown notebook id yields an empty sequence.
            return Notes.Where(x => x.NotebookId == notebookId);
        }

        public async Task<INote> GetNote(string noteId) {
            await Task.Delay(TimeSpan.FromSeconds(Delay));

            return Notes.FirstOrDefault(x => x.Id == noteId);
        }

        /// <summary>
        /// The notebookId argument replaces any NotebookId already on the note, which decides which
        /// GetNotes call returns it.
        /// </summary>
        public Task AddNote(string notebookId, INote note) {
            note.NotebookId = notebookId;
            note.Id = rand.NextWord(8, 16);

            Notes.Add(note);

            return Task.CompletedTask;
        }

        public async Task UpdateNote(INote note) {
            await Task.Delay(TimeSpan.FromSeconds(Delay));

            var item = Notes.FirstOrDefault(x => x.Id == note.Id);

            item?.Copy(note);
        }

        /// <summary>
        /// Only X and Y are copied onto the stored note, so moving a note leaves its other fields
        /// as stored.
        /// </summary>
        public async Task UpdateNotePosition(INote note) {
            await Task.Delay(TimeSpan.FromSeconds(Delay));

            var item = Notes.FirstOrDefault(x => x.Id == note.Id);

            if (item != null) {
                item.X = note.X;
                item.Y = note.Y;
            }
        }

        public async Task DeleteNote(string noteId) {
            await Task.Delay(TimeSpan.FromSeconds(Delay));

            Notes.RemoveAll(x => x.Id == noteId);
        }
        #endregion

        #region NoteDetails
        public async Task AddNoteDetail(INoteDetail noteDetail) {
            await Task.Delay(TimeSpan.FromSeconds(Delay));

            // Unlike AddNote, no NotebookId or owner is set here; the detail is linked by whatever
            // its own fields already hold.
            noteDetail.Id = rand.NextWord(8, 16);

            NoteDetails.Add(noteDetail);
        }

        public async Task<INoteDetail> GetNoteDetail(string noteDetailId) {
            await Task.Delay(TimeSpan.FromSeconds(Delay));

            return NoteDetails.FirstOrDefault(x => x.Id == noteDetailId);
        }

        public async Task UpdateNoteDetail(INoteDetail noteDetail) {
            await Task.Delay(TimeSpan.FromSeconds(Delay));

            var item = NoteDetails.FirstOrDefault(x => x.Id == noteDetail.Id);

            item?.Copy(noteDetail);
        }

        public async Task DeleteNoteDetail(string noteDetailId) {
            await Task.Delay(TimeSpan.FromSeconds(Delay));

            NoteDetails.RemoveAll(x => x.Id == noteDetailId);
        }
        #endregion

        #region Connections
        public async Task<IEnumerable<IConnection>> GetConnections(string notebookId) {
            await Task.Delay(TimeSpan.FromSeconds(Delay));

            // Same deferred filter as GetNotes, keyed on the NotebookId that AddConnection
            // stamped.
            return Connections.Where(x => x.NotebookId == notebookId);
        }

        public async Task<IConnection> GetConnection(string connectionId) {
            await Task.Delay(TimeSpan.FromSeconds(Delay));

            return Connections.FirstOrDefault(x => x.Id == connectionId);
        }

        public Task AddConnection(string notebookId, IConnection connection) {
            connection.NotebookId = notebookId;
            // The Id is set after NotebookId; both overwrite values on the passed object.
            connection.Id = rand.NextWord(8, 16);

            Connections.Add(connection);

            return Task.CompletedTask;
        }

        public async Task UpdateConnection(IConnection connection) {
            await Task.Delay(TimeSpan.FromSeconds(Delay));

            var item = Connections.FirstOrDefault(x => x.Id == connection.Id);

            item?.Copy(connection);
        }

        public async Task DeleteConnection(string connectionId) {
            await Task.Delay(TimeSpan.FromSeconds(Delay));

            Connections.RemoveAll(x => x.Id == connectionId);
        }
        #endregion

        #region ConnectionDetails
        public async Task AddConnectionDetail(IConnectionDetail connectionDetail) {
            await Task.Delay(TimeSpan.FromSeconds(Delay));

            connectionDetail.Id = rand.NextWord(8, 16);

            ConnectionDetails.Add(connectionDetail);
        }

        public async Task<IConnectionDetail> GetConnectionDetail(string connectionDetailId) {
            await Task.Delay(TimeSpan.FromSeconds(Delay));

            return ConnectionDetails.FirstOrDefault(x => x.Id == connectionDetailId);
        }

        public async Task UpdateConnectionDetail(IConnectionDetail connectionDetail) {
            await Task.Delay(TimeSpan.FromSeconds(Delay));

            var item = ConnectionDetails.FirstOrDefault(x => x.Id == connectionDetail.Id);

            // Same lookup-then-Copy pattern as the other updates; an unmatched Id is silently
            // ignored.
            item?.Copy(connectionDetail);
        }

        public async Task DeleteConnectionDetail(string connectionDetailId) {
            await Task.Delay(TimeSpan.FromSeconds(Delay));

            // Like every delete here, removes all entries with this Id and returns without error
            // when none match.
            ConnectionDetails.RemoveAll(x => x.Id == connectionDetailId);
        }
        #endregion
    }
}
