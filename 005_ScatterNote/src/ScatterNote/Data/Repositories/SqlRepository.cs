/*
 * Implements the same repository operations against a local SQLite file through sqlite-net.
 * Initialize must run before the data methods so the five tables exist; Clear drops them, and
 * later queries fail until Initialize runs again. Each data method opens a fresh async connection
 * on DatabasePath and runs raw parameterized SQL or a model-based insert. Updates act as upserts:
 * the row is looked up by Id, the caller's values are copied onto it or a new model is built, then
 * InsertOrReplace writes it. Nothing here checks connectivity, filters by user, or writes an id
 * back onto the caller's object.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Linq;
using ScatterNote.Data.Interfaces;
using ScatterNote.Data.SqlModels;
using SQLite;
using Xamarin.Essentials;

namespace ScatterNote.Data.Repositories
{
    public class SqlRepository : IRepository
    {
        /// <summary>
        /// Read by every connection at call time, so assigning a new path redirects all later
        /// calls.
        /// </summary>
        public string DatabasePath { get; set; }

        /// <summary>
        /// A null or empty path falls back to ScatterNote.db in the Personal special folder; any
        /// other value is used as given.
        /// </summary>
        public SqlRepository(string dbPath="")
        {
            if (String.IsNullOrEmpty(dbPath))
            {
                var folder = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
                this.DatabasePath = System.IO.Path.Combine(folder, "ScatterNote.db");
            }
            else
            {
                DatabasePath = dbPath;
            }
        }

        /// <summary>
        /// Uses a synchronous connection disposed when the method returns; sqlite-net's CreateTable
        /// creates a missing table and adds missing columns to an existing one, so calling it again
        /// on an existing database keeps the data.
        /// </summary>
        public void Initialize()
        {
            using var db = new SQLiteConnection(DatabasePath);
            // create the tables
            db.CreateTable<NotebookSqlModel>();
            db.CreateTable<NoteSqlModel>();
            db.CreateTable<NoteDetailSqlModel>();
            db.CreateTable<ConnectionSqlModel>();
            db.CreateTable<ConnectionDetailSqlModel>();
        }

        /// <summary>
        /// Drops all five tables with their data; the database file itself stays.
        /// </summary>
        public void Clear()
        {
            using var db = new SQLiteConnection(DatabasePath);
            db.DropTable<NotebookSqlModel>();
            db.DropTable<NoteSqlModel>();
            db.DropTable<NoteDetailSqlModel>();
            db.DropTable<ConnectionSqlModel>();
            db.DropTable<ConnectionDetailSqlModel>();
        }

        /// <summary>
        /// A new connection each call; Create makes the file if it is missing, and SharedCache lets
        /// connections opened this way share one cache.
        /// </summary>
        private SQLiteAsyncConnection GetDBConnection()
        {
            return new SQLiteAsyncConnection(DatabasePath, SQLiteOpenFlags.ReadWrite | SQLiteOpenFlags.Create | SQLiteOpenFlags.SharedCache);
        }

        #region Notebooks

        /// <summary>
        /// not Archived keeps rows whose Archived value is false or zero; Favorite desc puts
        /// favorites first, then Name sorts ascending, the same order the Firestore repository
        /// requests.
        /// </summary>
        public async Task<IEnumerable<INotebook>> GetNotebooks()
        {
            var db = this.GetDBConnection();
            return await db.QueryAsync<NotebookSqlModel>("select * from Notebook where not Archived order by Favorite desc, Name");
        }

        /// <summary>
        /// The insert task is returned unawaited, so the caller's await observes completion or
        /// failure; notebook.Id is not changed here.
        /// </summary>
        public Task AddNotebook(INotebook notebook)
        {
            var db = this.GetDBConnection();
            var nb = new NotebookSqlModel(notebook);
            return db.InsertAsync(nb);
        }

        public async Task<INotebook> GetNotebook(string notebookId)
        {
            var db = this.GetDBConnection();
            // The ? placeholder is bound to notebookId as a parameter; FirstOrDefault yields null
            // when no row matches.
            var notebooks = await db.QueryAsync<NotebookSqlModel>("select * from Notebook where Id = ?", notebookId);
            return notebooks.FirstOrDefault();
        }

        public async Task UpdateNotebook(INotebook notebook)
        {
            var db = this.GetDBConnection();
            // Looks the row up through GetNotebook, which opens its own connection. A missing row
            // yields null and a new model from the notebook; a found row takes the notebook's
            // values through Copy. InsertOrReplace then writes either case, so updating an unknown
            // id inserts it.
            NotebookSqlModel model = await this.GetNotebook(notebook.Id) as NotebookSqlModel;
            if (model == null)
            {
                model = new NotebookSqlModel(notebook);
            }
            else
            {
                model.Copy(notebook);
            }
            await db.InsertOrReplaceAsync(model);
        }

        /// <summary>
        /// Deletes the notebook row only; Note and Connection rows with this NotebookId remain.
        /// </summary>
        public Task DeleteNotebook(string notebookId)
        {
            var db = this.GetDBConnection();
            return db.ExecuteAsync("delete from Notebook where Id = ?", notebookId);
        }

        #endregion

        #region Notes

        /// <summary>
        /// Unordered, unarchived notes of one notebook; an unknown id gives an empty result.
        /// </summary>
        public async Task<IEnumerable<INote>> GetNotes(string notebookId)
        {
            var db = this.GetDBConnection();
            return await db.QueryAsync<NoteSqlModel>("select * from Note where NotebookId = ? and not Archived", notebookId);
            
        }

        public async Task<INote> GetNote(string noteId)
        {
            var db = this.GetDBConnection();
            var notes = await db.QueryAsync<NoteSqlModel>("select * from Note where Id = ?", noteId);
            return notes.FirstOrDefault();
        }

        /// <summary>
        /// NotebookId is set on the caller's note before the model copy, so GetNotes will find the
        /// new row; unlike the Firestore repository, no user id is set.
        /// </summary>
        public Task AddNote(string notebookId, INote note)
        {
            var db = this.GetDBConnection();
            note.NotebookId = notebookId;
            var n = new NoteSqlModel(note);
            return db.InsertAsync(n);
        }

        public async Task UpdateNote(INote note)
        {
            var db = this.GetDBConnection();
            NoteSqlModel model = await this.GetNote(note.Id) as NoteSqlModel;
            if (model == null)
            {
                model = new NoteSqlModel(note);
            }
            else
            {
                model.Copy(note);
            }
            await db.InsertOrReplaceAsync(model);
        }

        /// <summary>
        /// Wraps the note in a new NoteSqlModel and runs the full UpdateNote upsert rather than a
        /// position-only write.
        /// </summary>
        public Task UpdateNotePosition(INote note)
        {
            return this.UpdateNote(new NoteSqlModel(note));
        }

        public Task DeleteNote(string noteId)
        {
            var db = this.GetDBConnection();
            return db.ExecuteAsync("delete from Note where Id = ?", noteId);
        }

        /// <summary>
        /// Inserts as given; no notebook, note or user id is stamped.
        /// </summary>
        public Task AddNoteDetail(INoteDetail noteDetail)
        {
            var db = this.GetDBConnection();
            var nd = new NoteDetailSqlModel(noteDetail);
            return db.InsertAsync(nd);
        }

        public async Task<INoteDetail> GetNoteDetail(string noteDetailId)
        {
            var db = this.GetDBConnection();
            var models = await db.QueryAsync<NoteDetailSqlModel>("select * from NoteDetail where Id = ?", noteDetailId);
            return models.FirstOrDefault();
        }

        /// <summary>
        /// Same upsert pattern as UpdateNotebook: Copy onto the found row, or a new model when none
        /// matches, then InsertOrReplace.
        /// </summary>
        public async Task UpdateNoteDetail(INoteDetail noteDetail)
        {
            var db = this.GetDBConnection();
            NoteDetailSqlModel model = await this.GetNoteDetail(noteDetail.Id) as NoteDetailSqlModel;
            if (model == null)
            {
                model = new NoteDetailSqlModel(noteDetail);
            }
            else
            {
                model.Copy(noteDetail);
            }
            await db.InsertOrReplaceAsync(model);
        }

        public Task DeleteNoteDetail(string noteDetailId)
        {
            var db = this.GetDBConnection();
            return db.ExecuteAsync("delete from NoteDetail where Id = ?", noteDetailId);
        }

        #endregion

        #region Connections

        /// <summary>
        /// Same filter as GetNotes: one notebook, not archived, no ordering.
        /// </summary>
        public async Task<IEnumerable<IConnection>> GetConnections(string notebookId)
        {
            var db = this.GetDBConnection();
            var connections = await db.QueryAsync<ConnectionSqlModel>("select * from Connection where NotebookId = ? and not Archived", notebookId);
            return connections;

        }

        public async Task<IConnection> GetConnection(string connectionId)
        {
            var db = this.GetDBConnection();
            var connections = await db.QueryAsync<ConnectionSqlModel>("select * from Connection where Id = ?", connectionId);
            return connections.FirstOrDefault();
        }

        /// <summary>
        /// NotebookId is stamped on the caller's connection so GetConnections matches the new row.
        /// </summary>
        public Task AddConnection(string notebookId, IConnection connection)
        {
            var db = this.GetDBConnection();
            connection.NotebookId = notebookId;
            var c = new ConnectionSqlModel(connection);
            return db.InsertAsync(c);
        }

        /// <summary>
        /// Upsert: a missing row becomes a new model from the connection, a found one takes its
        /// values via Copy.
        /// </summary>
        public async Task UpdateConnection(IConnection connection)
        {
            var db = this.GetDBConnection();
            ConnectionSqlModel c = await this.GetConnection(connection.Id) as ConnectionSqlModel;
            if (c == null)
            {
                c = new ConnectionSqlModel(connection);
            }
            else
            {
                c.Copy(connection);
            }
            await db.InsertOrReplaceAsync(c);
        }

        public Task DeleteConnection(string connectionId)
        {
            var db = this.GetDBConnection();
            return db.ExecuteAsync("delete from Connection where Id = ?", connectionId);
        }

        public Task AddConnectionDetail(IConnectionDetail connectionDetail)
        {
            var db = this.GetDBConnection();
            var c = new ConnectionDetailSqlModel(connectionDetail);
            return db.InsertAsync(c);
        }

        public async Task<IConnectionDetail> GetConnectionDetail(string connectionDetailId)
        {
            var db = this.GetDBConnection();
            var models = await db.QueryAsync<ConnectionDetailSqlModel>("select * from ConnectionDetail where Id = ?", connectionDetailId);
            return models.FirstOrDefault();
        }

        /// <summary>
        /// Looks up through GetConnectionDetail, then copies or builds before InsertOrReplace.
        /// </summary>
        public async Task UpdateConnectionDetail(IConnectionDetail connectionDetail)
        {
            var db = this.GetDBConnection();
            ConnectionDetailSqlModel model = await this.GetConnectionDetail(connectionDetail.Id) as ConnectionDetailSqlModel;
            if (model == null)
            {
                model = new ConnectionDetailSqlModel(connectionDetail);
            }
            else
            {
                model.Copy(connectionDetail);
            }
            await db.InsertOrReplaceAsync(model);
        }

        /// <summary>
        /// Deletes by Id; an unknown id affects no rows and raises no error.
        /// </summary>
        public Task DeleteConnectionDetail(string connectionDetailId)
        {
            var db = this.GetDBConnection();
            return db.ExecuteAsync("delete from ConnectionDetail where Id = ?", connectionDetailId);
        }

        #endregion
    }
}
