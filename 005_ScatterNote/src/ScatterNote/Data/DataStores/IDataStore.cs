/*
 * Reactive data access for notebooks, notes, connections and their detail records. Fetch methods
 * return a bare Task, so fetched values reach callers only through the IObservable properties,
 * which are the only members that yield model objects. Callers therefore subscribe to a stream and
 * call the matching fetch. Adds and updates take model objects, while fetches and deletes take
 * string ids.
 */
using ScatterNote.Data.Interfaces;
using System.Collections.Generic;
using System.Reactive.Subjects;
using System.Threading.Tasks;
using System.Reactive.Linq;
using System;

namespace ScatterNote.Data.DataStores
{
    public interface IDataStore
    {
        System.IObservable<IEnumerable<INotebook>> WhenGetNotebooks { get; }
        System.IObservable<INotebook> WhenGetNotebook { get; }
        System.IObservable<IEnumerable<INote>> WhenGetNotes { get; }
        System.IObservable<INote> WhenGetNote { get; }
        /// <summary>
        /// Two extra single-note streams, paired by name with GetNote1 and GetNote2, let
        /// subscribers tell separate note fetches apart, since every note stream carries the same
        /// INote type.
        /// </summary>
        System.IObservable<INote> WhenGetNote1 { get; }
        System.IObservable<INote> WhenGetNote2 { get; }
        System.IObservable<INoteDetail> WhenGetNoteDetail { get; }
        System.IObservable<IEnumerable<IConnection>> WhenGetConnections { get; }
        System.IObservable<IConnection> WhenGetConnection { get; }
        System.IObservable<IConnectionDetail> WhenGetConnectionDetail { get; }
        Task GetNotebooks();
        Task AddNotebook(INotebook notebook);
        Task GetNotebook(string notebookId);
        Task UpdateNotebook(INotebook notebook);
        Task DeleteNotebook(string notebookId);
        Task GetNotes(string notebookId);
        Task GetNote(string noteId);
        Task GetNote1(string noteId);
        Task GetNote2(string noteId);
        Task AddNote(string notebookId, INote note);
        Task UpdateNote(INote note);
        /// <summary>
        /// Position updates have their own call beside UpdateNote, and both take the whole note.
        /// </summary>
        Task UpdateNotePosition(INote note);
        Task DeleteNote(string noteId);
        Task AddNoteDetail(INoteDetail noteDetail);
        Task GetNoteDetail(string noteDetailId);
        Task UpdateNoteDetail(INoteDetail noteDetail);
        Task DeleteNoteDetail(string noteDetailId);
        Task GetConnections(string notebookId);
        Task GetConnection(string connectionId);
        Task AddConnection(string notebookId, IConnection connection);
        Task UpdateConnection(IConnection connection);
        Task DeleteConnection(string connectionId);
        Task AddConnectionDetail(IConnectionDetail connectionDetail);
        Task GetConnectionDetail(string connectionDetailId);
        Task UpdateConnectionDetail(IConnectionDetail connectionDetail);
        Task DeleteConnectionDetail(string connectionDetailId);
    }
}
