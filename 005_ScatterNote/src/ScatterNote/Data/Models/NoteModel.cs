/*
 * Plain note record. It holds a name, description and color string, X/Y coordinates and a pinned
 * flag, plus links to its detail record (NoteDetailId) and its notebook (NotebookId). Any INote
 * can be converted through the copying constructor, which fills every property via Copy. The
 * constructor defaults are skipped on that path, but Copy overwrites all of them anyway.
 */
using System;
using Newtonsoft.Json;
using Plugin.CloudFirestore.Attributes;
using ScatterNote.Data.Interfaces;

namespace ScatterNote.Data.Models
{
    public class NoteModel :
        INote
    {
        [Id] public string Id { get; set; }
        public string UserID { get; set; }
        public string Name { get; set; }
        public bool Archived { get; set; }
        /// <summary>
        /// [Ignored] keeps selection out of Firestore mapping, so it is only in-memory state.
        /// </summary>
        [Ignored]
        public MobileCore.Data.SelectionState Selection { get; set; }
        public string Description { get; set; }
        public string Color { get; set; }
        public float X { get; set; }
        public float Y { get; set; }
        public bool Pinned { get; set; }
        public string NoteDetailId { get; set; }
        public string NotebookId { get; set; }
        public DateTime? Updated { get; set; }

        /// <summary>
        /// Unlike ConnectionModel, the default constructor sets Selection explicitly to Unselected.
        /// X and Y start at 0.
        /// </summary>
        public NoteModel()
        {
            Color = "255 255 255 255";
            Archived = false;
            Pinned = false;
            Selection = MobileCore.Data.SelectionState.Unselected;
        }

        public NoteModel(INote note)
        {            
            Copy(note);
        }

        /// <summary>
        /// Copies all thirteen properties, Selection among them, so the copy's selection mirrors
        /// the source's.
        /// </summary>
        public void Copy(INote note)
        {            
            Id = note.Id;
            UserID = note.UserID;
            Name = note.Name;
            Archived = note.Archived;
            Selection = note.Selection;
            Description = note.Description;
            Color = note.Color;
            X = note.X;
            Y = note.Y;
            Pinned = note.Pinned;
            NoteDetailId = note.NoteDetailId;
            NotebookId = note.NotebookId;
            Updated = note.Updated;
        }                        
        
    }
}
