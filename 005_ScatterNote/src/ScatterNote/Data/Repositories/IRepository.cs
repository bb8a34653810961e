/*
 * Request-and-response counterpart to the data store, with the same notebook, note, connection and
 * detail operations. Each fetch returns its value through Task<T> instead of publishing it, and
 * there are no GetNote1 or GetNote2 variants.
 */
using ScatterNote.Data.Interfaces;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ScatterNote.Data.Repositories
{
    public interface IRepository
    {
        Task<IEnumerable<INotebook>> GetNotebooks();
        Task AddNotebook(INotebook notebook);
        Task<INotebook> GetNotebook(string notebookId);
        Task UpdateNotebook(INotebook notebook);
        Task DeleteNotebook(string notebookId);
        Task<IEnumerable<INote>> GetNotes(string notebookId);
        Task<INote> GetNote(string noteId);
        /// <summary>
        /// Notes and connections are added with a separate notebook id, even though both models
        /// also carry a NotebookId property.
        /// </summary>
        Task AddNote(string notebookId, INote note);
        Task UpdateNote(INote note);
        Task UpdateNotePosition(INote note);
        Task DeleteNote(string noteId);
        /// <summary>
        /// Detail records are added with no parent id; notes and connections point to them through
        /// NoteDetailId and ConnectionDetailId.
        /// </summary>
        Task AddNoteDetail(INoteDetail noteDetail);
        Task<INoteDetail> GetNoteDetail(string noteDetailId);
        Task UpdateNoteDetail(INoteDetail noteDetail);
        Task DeleteNoteDetail(string noteDetailId);
        Task<IEnumerable<IConnection>> GetConnections(string notebookId);
        Task<IConnection> GetConnection(string connectionId);
        Task AddConnection(string notebookId, IConnection connection);
        Task UpdateConnection(IConnection connection);
        Task DeleteConnection(string connectionId);
        Task AddConnectionDetail(IConnectionDetail connectionDetail);
        Task<IConnectionDetail> GetConnectionDetail(string connectionDetailId);
        Task UpdateConnectionDetail(IConnectionDetail connectionDetail);
        Task DeleteConnectionDetail(string connectionDetailId);
    }
}
