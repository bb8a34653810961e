/*
 * Local SQLite row for a notebook in table Notebook, implementing INotebook and ISqlModel with
 * plain auto-properties and no reactive base class. Id is an indexed column, and SqlId is the
 * auto-increment key. Defaults match the other notebook models, and Copy moves every INotebook
 * property, adopting SqlId only from a source that has one.
 */
using System;
using Newtonsoft.Json;
using Plugin.CloudFirestore.Attributes;
using ScatterNote.Data.Interfaces;
using SQLite;

namespace ScatterNote.Data.SqlModels
{
    [Table("Notebook")]
    public class NotebookSqlModel :
        INotebook,
        MobileCore.Data.Interfaces.ISqlModel
    {
        /// <summary>
        /// Local auto-increment key, separate from the indexed Id column.
        /// </summary>
        [PrimaryKey, AutoIncrement] public int? SqlId { get; set; }
        [Indexed] public string Id { get; set; }
        public string UserID { get; set; }
        public string Name { get; set; }
        public string Color { get; set; }
        public bool Favorite { get; set; }
        public bool Archived { get; set; }
        public float X { get; set; }
        public float Y { get; set; }
        public float Scale { get; set; }
        public bool ManualCamera { get; set; }
        public DateTime? Updated { get; set; }

        /// <summary>
        /// Defaults: the notebook color string, unarchived, ManualCamera off and Scale 1. Favorite,
        /// X and Y stay false and 0.
        /// </summary>
        public NotebookSqlModel()
        {
            Color = "6 36 105 255";
            Archived = false;
            ManualCamera = false;
            Scale = 1f;
        }

        public NotebookSqlModel(INotebook notebook)
        {            
            // Bypasses the defaults above. Copy sets Scale and the rest straight from the source.
            Copy(notebook);
        }

        public void Copy(INotebook notebook)
        {            
            Id = notebook.Id;
            UserID = notebook.UserID;
            Name = notebook.Name;
            Color = notebook.Color;
            Favorite = notebook.Favorite;
            Archived = notebook.Archived;
            X = notebook.X;
            Y = notebook.Y;
            Scale = notebook.Scale;
            ManualCamera = notebook.ManualCamera;
            Updated = notebook.Updated;
            
            // A target key of 8 survives a source without a key, while a source key of 15 replaces
            // it.
            if (notebook is MobileCore.Data.Interfaces.ISqlModel model && model.SqlId.HasValue)
            {
                SqlId = model.SqlId;
            }            
        }
        
    }
}
