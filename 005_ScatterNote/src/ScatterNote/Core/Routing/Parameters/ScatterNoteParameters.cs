/*
 * Route parameter types, each of which writes its values into the cache service under fixed string
 * keys when AddToCache runs, so the destination screen can read them back. BoardView.LoadContent
 * reads and then deletes "NotebookColorKey". TextGeneratorParameters stores its sequence as a JSON
 * string.
 */
using System.Collections.Generic;
using MobileCore.Core.Routing;
using Newtonsoft.Json;
using ScatterNote.Core.ViewModels.Notebook;
using ScatterNote.Data.Interfaces;

namespace ScatterNote.Core.Routing.Parameters
{
    /// <summary>
    /// Notebook must be non-null when AddToCache runs, since both the id and the colour are read
    /// from it.
    /// </summary>
    public class NotebookParameters : BaseParameters
    {
        public NotebookParameters(INotebook notebook)
        {
            Notebook = notebook;
        }

        public INotebook Notebook { get; set; }

        public override void AddToCache()
        {
            cacheService.InsertObject("NotebookIdKey", Notebook.Id);
            cacheService.InsertObject("NotebookColorKey", Notebook.Color);
        }
    }

    /// <summary>
    /// Caches only the connection id string.
    /// </summary>
    public class ConnectionParameters : BaseParameters
    {
        public ConnectionParameters(string connectionId)
        {
            ConnectionId = connectionId;
        }

        public string ConnectionId { get; set; }

        public override void AddToCache()
        {
            cacheService.InsertObject("ConnectionIdKey", ConnectionId);
        }
    }

    /// <summary>
    /// Caches only the note id string.
    /// </summary>
    public class NoteParameters : BaseParameters
    {
        public NoteParameters(string noteId)
        {
            NoteId = noteId;
        }

        public string NoteId { get; set; }

        public override void AddToCache()
        {
            cacheService.InsertObject("NoteIdKey", NoteId);
        }
    }

    public class TextGeneratorParameters : BaseParameters
    {
        public TextGeneratorParameters(string notebookId, IEnumerable<NoteSequenceItem> sequence)
        {
            NotebookId = notebookId;
            Sequence = sequence;
        }

        public string NotebookId { get; set; }
        public IEnumerable<NoteSequenceItem> Sequence { get; set; }

        public override void AddToCache()
        {
            // "NotebookSequenceKey" holds the notebook id; the sequence itself goes under
            // "SequenceKey" as JSON, and a null Sequence is stored as the string "null".
            cacheService.InsertObject("NotebookSequenceKey", NotebookId);
            var sequenceSerialized = JsonConvert.SerializeObject(Sequence);
            cacheService.InsertObject("SequenceKey", sequenceSerialized);
        }
    }
}
