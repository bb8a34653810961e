/*
 * Maps a note to a SQLite table row: the parameterless constructor sets defaults, and Copy fills
 * every field from any INote, taking the database key only from a source that is itself an
 * ISqlModel with one set.
 */
using System;
using MobileCore.Data.Interfaces;
using ScatterNote.Data.Interfaces;
using SQLite;
using MobileCore.Data;

namespace ScatterNote.Data.SqlModels
{
    [Table("Note")]
    public class NoteSqlModel : INote, ISqlModel
    {
        /// <summary>
        /// Null until assigned; AutoIncrement lets the database generate the key.
        /// </summary>
        [PrimaryKey, AutoIncrement]
        public int? SqlId { get; set; }

        [Indexed]
        public String Id { get; set; }

        public String UserID { get; set; }
        public String Name { get; set; }
        public Boolean Archived { get; set; }

        /// <summary>
        /// Not stored as a column, so rows read back keep the constructor's Unselected default.
        /// </summary>
        [Ignore]
        public SelectionState Selection { get; set; }

        public String Description { get; set; }

        public String Color { get; set; }

        public float X { get; set; }
        public float Y { get; set; }
        public Boolean Pinned { get; set; }

        [Indexed]
        public String NoteDetailId { get; set; }

        [Indexed]
        public String NotebookId { get; set; }
        public DateTime? Updated { get; set; }

        public NoteSqlModel()
        {
            Color = "255 255 255 255";
            Archived = false;
            Pinned = false;
            Selection = SelectionState.Unselected;
        }

        /// <summary>
        /// Copy overwrites every field, so the parameterless defaults do not apply here.
        /// </summary>
        public NoteSqlModel(INote note)
        {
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

            // A source without a key leaves SqlId unchanged, so copying a plain INote onto a
            // stored row keeps that row's identity.
            if (note is ISqlModel sqlModel)
            {
                if (sqlModel.SqlId.HasValue)
                {
                    SqlId = sqlModel.SqlId;
                }
            }
        }
    }
}
