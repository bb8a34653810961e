/*
 * Stores notebooks, notes, note details, connections and connection details in Cloud Firestore
 * through the Plugin.CloudFirestore singleton, one collection per kind. Every public method first
 * calls CheckConnection, which throws before anything is read, written or changed when the device
 * lacks internet access. Add methods stamp the signed-in user's id, and where given the notebook
 * id, onto the caller's object, write a model copy, then copy the generated document key back into
 * the caller's Id. Read methods map each document to a model and set Id from the document key.
 * List queries return only the current user's unarchived items.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

using Plugin.CloudFirestore;
using Xamarin.Essentials;

using MobileCore.Core;
using MobileCore.Core.Services;
using MobileCore.Core.Services.Interfaces;
using ScatterNote.Data.Interfaces;
using ScatterNote.Data.Models;
using MobileCore.Core.Container;

namespace ScatterNote.Data.Repositories
{
  public class FirestoreRepository : IRepository
  {
    /// <summary>
    /// Collection ids. Single-document calls address the top-level collection of this name, while
    /// the list queries use CollectionGroup, which in Firestore matches every collection with this
    /// id at any depth.
    /// </summary>
    private const string NotebookCollection = "notebook";
    private const string NoteCollection = "note";
    private const string NoteDetailCollection = "noteDetail";
    private const string ConnectionCollection = "connection";
    private const string ConnectionDetailCollection = "connectionDetail";

    /// <summary>
    /// Resolved from DependencyContainer on each access rather than held in a field, so a method
    /// that reads it several times asks the container each time; its UserId scopes the list queries
    /// and is stamped on new items.
    /// </summary>
    private IAuthService authService
    {
      get
      {
        return DependencyContainer.Get<IAuthService>();
      }
    }

    /// <summary>
    /// Holds no state; everything a call needs comes from the constants, the container and the
    /// Firestore singleton.
    /// </summary>
    public FirestoreRepository()
    {
    }

    /// <summary>
    /// Only NetworkAccess.Internet passes; Local, ConstrainedInternet, None and Unknown all throw
    /// NoInternetException, and because each method calls this first, a caller's object is left
    /// unchanged when offline.
    /// </summary>
    private void CheckConnection()
    {
      // throw an exception if we don't have an internet connection
      if (Connectivity.NetworkAccess != NetworkAccess.Internet)
      {
        throw new NoInternetException("Connection Required");
      }
    }

    /// <summary>
    /// Filters on the user's id and Archived == false, then sorts by Favorite with the descending
    /// flag set so favorites come first, then by Name ascending; Firestore needs a composite index
    /// for equality filters combined with these orderings.
    /// </summary>
    public async Task<IEnumerable<INotebook>> GetNotebooks()
    {
      this.CheckConnection();
      var docs = await CrossCloudFirestore.Current
                                           .Instance
                                           .CollectionGroup(NotebookCollection)
                                           .WhereEqualsTo("UserID", this.authService.UserId)
                                           .WhereEqualsTo("Archived", false)
                                           .OrderBy("Favorite", true)
                                           .OrderBy("Name")
                                           .GetAsync();

      // Collects concrete NotebookModel objects; the List is returned as IEnumerable<INotebook>
      // through interface covariance, and no matching documents gives an empty list.
      var notebooks = new List<NotebookModel>();
      foreach (var doc in docs.Documents)
      {
        var notebook = doc.ToObject<NotebookModel>();
        // Id is overwritten with the document key after mapping, so later update and delete calls
        // address this same document.
        notebook.Id = doc.Id;
        notebooks.Add(notebook);
      }
      return notebooks;
    }

    /// <summary>
    /// UserID is set on the caller's notebook before the model copy is built so the stored document
    /// carries its owner; AddAsync lets Firestore generate the key, which is written back to
    /// notebook.Id only after the write succeeds.
    /// </summary>
    public async Task AddNotebook(INotebook notebook)
    {
      this.CheckConnection();
      notebook.UserID = this.authService.UserId;
      var docRef = await CrossCloudFirestore.Current
                                           .Instance
                                           .Collection(NotebookCollection)
                                           .AddAsync(new NotebookModel(notebook));
      notebook.Id = docRef.Id;
    }

    /// <summary>
    /// Reads by document key alone, with no UserID or Archived check, so an archived notebook is
    /// still returned.
    /// </summary>
    public async Task<INotebook> GetNotebook(string notebookId)
    {
      this.CheckConnection();
      var doc = await CrossCloudFirestore.Current
                                         .Instance
                                         .Collection(NotebookCollection)
                                         .Document(notebookId)
                                         .GetAsync();
      var notebook = doc.ToObject<NotebookModel>();
      notebook.Id = doc.Id;

      return notebook;
    }

    /// <summary>
    /// A Firestore update only changes an existing document and here sends every field of a fresh
    /// NotebookModel copy; UserID is not re-stamped, so whatever the notebook already holds is
    /// written.
    /// </summary>
    public async Task UpdateNotebook(INotebook notebook)
    {
      this.CheckConnection();
      await CrossCloudFirestore.Current
                                         .Instance
                                         .Collection(NotebookCollection)
                                         .Document(notebook.Id)
                                         .UpdateAsync(new NotebookModel(notebook));
    }

    /// <summary>
    /// Removes only the notebook document; notes and connections that carry its id live in their
    /// own collections and are left in place.
    /// </summary>
    public async Task DeleteNotebook(string notebookId)
    {
      this.CheckConnection();
      await CrossCloudFirestore.Current
                                         .Instance
                                         .Collection(NotebookCollection)
                                         .Document(notebookId)
                                         .DeleteAsync();
    }

    /// <summary>
    /// Returns the user's unarchived notes for one notebook with no ordering, so they come back in
    /// whatever order Firestore returns them.
    /// </summary>
    public async Task<IEnumerable<INote>> GetNotes(string notebookId)
    {
      this.CheckConnection();
      var docs = await CrossCloudFirestore.Current
                                           .Instance
                                           .CollectionGroup(NoteCollection)
                                           .WhereEqualsTo("UserID", this.authService.UserId)
                                           .WhereEqualsTo("NotebookId", notebookId)
                                           .WhereEqualsTo("Archived", false)
                                           .GetAsync();

      var notes = new List<NoteModel>();
      foreach (var doc in docs.Documents)
      {
        var note = doc.ToObject<NoteModel>();
        note.Id = doc.Id;
        notes.Add(note);
      }
      return notes;
    }

    /// <summary>
    /// Like GetNotebook, reads by key with no owner or archive filter.
    /// </summary>
    public async Task<INote> GetNote(string noteId)
    {
      this.CheckConnection();
      var doc = await CrossCloudFirestore.Current
                                         .Instance
                                         .Collection(NoteCollection)
                                         .Document(noteId)
                                         .GetAsync();
      var note = doc.ToObject<NoteModel>();
      note.Id = doc.Id;

      return note;
    }

    /// <summary>
    /// NotebookId and UserID are stamped on the caller's note first, because GetNotes later filters
    /// on exactly these two fields; the generated key becomes note.Id after the write.
    /// </summary>
    public async Task AddNote(string notebookId, INote note)
    {
      this.CheckConnection();
      note.NotebookId = notebookId;
      note.UserID = this.authService.UserId;
      var docRef = await CrossCloudFirestore.Current
                                           .Instance
                                           .Collection(NoteCollection)
                                           .AddAsync(new NoteModel(note));
      note.Id = docRef.Id;
    }

    public async Task UpdateNote(INote note)
    {
      this.CheckConnection();
      await CrossCloudFirestore.Current
                               .Instance
                               .Collection(NoteCollection)
                               .Document(note.Id)
                               .UpdateAsync(new NoteModel(note));
    }

    /// <summary>
    /// Sends a NotePositionModel built from the note instead of a full NoteModel; since a Firestore
    /// update leaves unlisted fields untouched, only the fields that model carries change.
    /// </summary>
    public async Task UpdateNotePosition(INote note)
    {
      this.CheckConnection();
      await CrossCloudFirestore.Current
                               .Instance
                               .Collection(NoteCollection)
                               .Document(note.Id)
                               .UpdateAsync(new NotePositionModel(note));
    }

    /// <summary>
    /// Deletes the note document by key; Firestore does not treat a key with no document as an
    /// error.
    /// </summary>
    public async Task DeleteNote(string noteId)
    {
      this.CheckConnection();
      await CrossCloudFirestore.Current
                                         .Instance
                                         .Collection(NoteCollection)
                                         .Document(noteId)
                                         .DeleteAsync();
    }

    /// <summary>
    /// Stamps only UserID, not a notebook or note id, before Firestore generates the key that is
    /// copied back into noteDetail.Id.
    /// </summary>
    public async Task AddNoteDetail(INoteDetail noteDetail)
    {
      this.CheckConnection();
      noteDetail.UserID = this.authService.UserId;
      var docRef = await CrossCloudFirestore.Current
                                         .Instance
                                         .Collection(NoteDetailCollection)
                                         .AddAsync(new NoteDetailModel(noteDetail));
      noteDetail.Id = docRef.Id;
    }

    /// <summary>
    /// Reads one detail by key with no owner check.
    /// </summary>
    public async Task<INoteDetail> GetNoteDetail(string noteDetailId)
    {
      this.CheckConnection();
      var doc = await CrossCloudFirestore.Current
                                         .Instance
                                         .Collection(NoteDetailCollection)
                                         .Document(noteDetailId)
                                         .GetAsync();
      var detail = doc.ToObject<NoteDetailModel>();
      detail.Id = doc.Id;

      return detail;
    }

    /// <summary>
    /// Requires the document to exist and rewrites all fields of a fresh NoteDetailModel copy.
    /// </summary>
    public async Task UpdateNoteDetail(INoteDetail noteDetail)
    {
      this.CheckConnection();
      await CrossCloudFirestore.Current
                               .Instance
                               .Collection(NoteDetailCollection)
                               .Document(noteDetail.Id)
                               .UpdateAsync(new NoteDetailModel(noteDetail));
    }

    public async Task DeleteNoteDetail(string noteDetailId)
    {
      this.CheckConnection();
      await CrossCloudFirestore.Current
                                         .Instance
                                         .Collection(NoteDetailCollection)
                                         .Document(noteDetailId)
                                         .DeleteAsync();
    }

    /// <summary>
    /// Same filters as GetNotes applied to the connection collection group: this user, this
    /// notebook, not archived, unordered.
    /// </summary>
    public async Task<IEnumerable<IConnection>> GetConnections(string notebookId)
    {
      this.CheckConnection();
      var docs = await CrossCloudFirestore.Current
                                           .Instance
                                           .CollectionGroup(ConnectionCollection)
                                           .WhereEqualsTo("UserID", this.authService.UserId)
                                           .WhereEqualsTo("NotebookId", notebookId)
                                           .WhereEqualsTo("Archived", false)
                                           .GetAsync();

      var connections = new List<ConnectionModel>();
      foreach (var doc in docs.Documents)
      {
        var connection = doc.ToObject<ConnectionModel>();
        connection.Id = doc.Id;
        connections.Add(connection);
      }
      return connections;
    }

    public async Task<IConnection> GetConnection(string connectionId)
    {
      this.CheckConnection();
      var doc = await CrossCloudFirestore.Current
                                         .Instance
                                         .Collection(ConnectionCollection)
                                         .Document(connectionId)
                                         .GetAsync();
      var connection = doc.ToObject<ConnectionModel>();
      connection.Id = doc.Id;

      return connection;
    }

    /// <summary>
    /// Stamps NotebookId and UserID so GetConnections will match the new document, then copies the
    /// generated key into connection.Id.
    /// </summary>
    public async Task AddConnection(string notebookId, IConnection connection)
    {
      this.CheckConnection();
      connection.NotebookId = notebookId;
      connection.UserID = this.authService.UserId;
      var docRef = await CrossCloudFirestore.Current
                                           .Instance
                                           .Collection(ConnectionCollection)
                                           .AddAsync(new ConnectionModel(connection));
      connection.Id = docRef.Id;
    }

    /// <summary>
    /// Writes every field of a fresh ConnectionModel copy onto the existing document at
    /// connection.Id.
    /// </summary>
    public async Task UpdateConnection(IConnection connection)
    {
      this.CheckConnection();
      await CrossCloudFirestore.Current
                               .Instance
                               .Collection(ConnectionCollection)
                               .Document(connection.Id)
                               .UpdateAsync(new ConnectionModel(connection));
    }

    public async Task DeleteConnection(string connectionId)
    {
      this.CheckConnection();
      await CrossCloudFirestore.Current
                                         .Instance
                                         .Collection(ConnectionCollection)
                                         .Document(connectionId)
                                         .DeleteAsync();
    }

    /// <summary>
    /// Like AddNoteDetail, stamps only UserID before adding and then copies the generated key back.
    /// </summary>
    public async Task AddConnectionDetail(IConnectionDetail connectionDetail)
    {
      this.CheckConnection();
      connectionDetail.UserID = this.authService.UserId;
      var docRef = await CrossCloudFirestore.Current
                                         .Instance
                                         .Collection(ConnectionDetailCollection)
                                         .AddAsync(new ConnectionDetailModel(connectionDetail));
      connectionDetail.Id = docRef.Id;
    }

    public async Task<IConnectionDetail> GetConnectionDetail(string connectionDetailId)
    {
      this.CheckConnection();
      var doc = await CrossCloudFirestore.Current
                                         .Instance
                                         .Collection(ConnectionDetailCollection)
                                         .Document(connectionDetailId)
                                         .GetAsync();
      var detail = doc.ToObject<ConnectionDetailModel>();
      detail.Id = doc.Id;

      return detail;
    }

    public async Task UpdateConnectionDetail(IConnectionDetail connectionDetail)
    {
      this.CheckConnection();
      await CrossCloudFirestore.Current
                               .Instance
                               .Collection(ConnectionDetailCollection)
                               .Document(connectionDetail.Id)
                               .UpdateAsync(new ConnectionDetailModel(connectionDetail));
    }

    /// <summary>
    /// Deletes by key; as elsewhere, connectivity is the only check made first.
    /// </summary>
    public async Task DeleteConnectionDetail(string connectionDetailId)
    {
      this.CheckConnection();
      await CrossCloudFirestore.Current
                                         .Instance
                                         .Collection(ConnectionDetailCollection)
                                         .Document(connectionDetailId)
                                         .DeleteAsync();
    }
  }
}
