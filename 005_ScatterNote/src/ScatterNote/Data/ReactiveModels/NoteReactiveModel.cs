/*
 * Note that is a sqlite-net row in table Notes and a Firestore-mappable object, deriving from
 * BaseReactiveModel. Name, Selection, Description, Color and SequenceNumber write through the base
 * class's SetProperty; position, pin and link properties are plain auto-properties. Copy fills the
 * interface properties from any INote but leaves SequenceNumber alone and only takes SqlId from a
 * source that has one.
 */
using System;
using Newtonsoft.Json;
using Plugin.CloudFirestore.Attributes;
using ScatterNote.Data.Interfaces;
using SQLite;

namespace ScatterNote.Data.ReactiveModels
{
    [Table("Notes")]
    public class NoteReactiveModel :
        MobileCore.Data.BaseReactiveModel,
        INote,
        MobileCore.Data.Interfaces.ISqlModel
    {
        /// <summary>
        /// Local auto-increment row key, independent of the Firestore identifier in Id.
        /// </summary>
        [PrimaryKey, AutoIncrement] public int? SqlId { get; set; }
        [Id] public string Id { get; set; }
        public string UserID { get; set; }
        private string name;
        public string Name
        {
            set
            {
                // Routes the write through SetProperty. Setting the name field directly would
                // bypass that handling.
                SetProperty(ref name, value);
            }
            get { return name; }
        }
        public bool Archived { get; set; }
        private MobileCore.Data.SelectionState selection;
        /// <summary>
        /// Excluded from both Firestore ([Ignored]) and SQLite ([Ignore]), so selection is
        /// in-memory only.
        /// </summary>
        [Ignored, Ignore]
        public MobileCore.Data.SelectionState Selection
        {
            set
            {
                SetProperty(ref selection, value);
            }
            get { return selection; }
        }
        private string description;
        public string Description
        {
            set
            {
                SetProperty(ref description, value);
            }
            get { return description; }
        }
        /// <summary>
        /// backgroundColor is the backing field behind the Color property.
        /// </summary>
        private string backgroundColor;
        public string Color
        {
            set
            {
                SetProperty(ref backgroundColor, value);
            }
            get { return backgroundColor; }
        }
        public float X { get; set; }
        public float Y { get; set; }
        public bool Pinned { get; set; }
        /// <summary>
        /// Indexed so that a note can be looked up by its detail record's identifier. NotebookId
        /// carries no index.
        /// </summary>
        [Indexed] public string NoteDetailId { get; set; }
        public string NotebookId { get; set; }

        /// <summary>
        /// In-memory only: the attributes keep it out of both stores, and Copy never touches it. A
        /// copied note therefore starts with null here, and a reload loses any value.
        /// </summary>
        private int? sequenceNumber;

        [Ignored, Ignore]
        public int? SequenceNumber
        {
            set
            {
                SetProperty(ref sequenceNumber, value);
            }
            get { return sequenceNumber; }
        }
        public DateTime? Updated { get; set; }

        /// <summary>
        /// Defaults are set through the setters. SequenceNumber is explicitly cleared to null.
        /// </summary>
        public NoteReactiveModel()
        {
            Color = "255 255 255 255";
            Archived = false;
            Pinned = false;
            Selection = MobileCore.Data.SelectionState.Unselected;
            SequenceNumber = null;
        }

        public NoteReactiveModel(INote note)
        {            
            // Skips the defaults. Copy overwrites the stored and selection properties, while
            // SequenceNumber stays at the int? default of null.
            Copy(note);
        }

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
            
            // Keeps this instance's key unless the source is an ISqlModel with a value. A target
            // key of 4 and a source key of 8 gives 8; a source key of null keeps 4.
            if (note is MobileCore.Data.Interfaces.ISqlModel model && model.SqlId.HasValue)
            {
                SqlId = model.SqlId;
            }            
        }                
        
    }
}
