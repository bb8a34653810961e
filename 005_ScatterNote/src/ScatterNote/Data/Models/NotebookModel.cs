/*
 * Plain notebook record: a name, a color string, favorite and archived flags, X, Y and Scale
 * values, and a ManualCamera flag. Any INotebook converts through the copying constructor, which
 * relies on Copy to overwrite every property.
 */
using System;
using Newtonsoft.Json;
using Plugin.CloudFirestore.Attributes;
using ScatterNote.Data.Interfaces;

namespace ScatterNote.Data.Models
{
    public class NotebookModel :
        INotebook
    {
        [Id] public string Id { get; set; }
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
        /// Defaults differ from notes and connections: a different fixed color string, ManualCamera
        /// off, and Scale 1 rather than 0. Favorite, X and Y stay false and 0.
        /// </summary>
        public NotebookModel()
        {
            Color = "6 36 105 255";
            Archived = false;
            ManualCamera = false;
            Scale = 1f;
        }

        /// <summary>
        /// Skips the defaults above. Scale, for example, takes whatever the source holds, even 0.
        /// </summary>
        public NotebookModel(INotebook notebook)
        {            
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
        }
        
    }
}
