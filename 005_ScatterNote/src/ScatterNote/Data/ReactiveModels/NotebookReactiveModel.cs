/*
 * Notebook that is a sqlite-net row in table Notebooks and a Firestore-mappable object, deriving
 * from BaseReactiveModel. Name, Favorite, Color and ManualCamera write through the base class's
 * SetProperty. X, Y, Scale and Archived are plain auto-properties, and CenterX/CenterY are stored
 * nowhere. Copy fills the INotebook properties and keeps the local SqlId unless the source
 * supplies one.
 */
using System;
using Newtonsoft.Json;
using Plugin.CloudFirestore.Attributes;
using ScatterNote.Data.Interfaces;
using SQLite;

namespace ScatterNote.Data.ReactiveModels
{
    [Table("Notebooks")]
    public class NotebookReactiveModel :
        MobileCore.Data.BaseReactiveModel,
        INotebook,
        MobileCore.Data.Interfaces.ISqlModel
    {
        /// <summary>
        /// Local auto-increment row key, separate from the Firestore identifier in Id.
        /// </summary>
        [PrimaryKey, AutoIncrement] public int? SqlId { get; set; }
        [Id] public string Id { get; set; }
        public string UserID { get; set; }
        private string name;
        public string Name
        {
            set
            {
                SetProperty(ref name, value);
            }
            get { return name; }
        }
        private bool favorite;
        public bool Favorite
        {
            set
            {
                // Favorite writes through SetProperty, which is how ToggleFavorite's flip takes
                // effect.
                SetProperty(ref favorite, value);
            }
            get { return favorite; }
        }
        /// <summary>
        /// backgroundColor is the backing field for the Color property.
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
        public bool Archived { get; set; }
        public float X { get; set; }
        public float Y { get; set; }
        /// <summary>
        /// CenterX and CenterY are excluded from both Firestore and SQLite, and Copy does not set
        /// them. They stay 0 on new or copied instances and are lost on reload.
        /// </summary>
        [Ignored, Ignore]
        public float CenterX { get; set; }
        [Ignored, Ignore]
        public float CenterY { get; set; }
        public float Scale { get; set; }
        private bool manualCamera;
        public bool ManualCamera
        {
            set
            {
                SetProperty(ref manualCamera, value);
            }
            get { return manualCamera; }
        }
        
        public DateTime? Updated { get; set; }

        /// <summary>
        /// Flips through the property setter rather than the field, so the change passes through
        /// SetProperty; true becomes false and false becomes true.
        /// </summary>
        public void ToggleFavorite()
        {
            Favorite = !Favorite;
        }
        
        /// <summary>
        /// Defaults use the setters, so Color and ManualCamera pass through SetProperty. Scale
        /// starts at 1 rather than 0.
        /// </summary>
        public NotebookReactiveModel()
        {
            Color = "6 36 105 255";
            Archived = false;
            ManualCamera = false;
            Scale = 1f;
        }

        public NotebookReactiveModel(INotebook notebook)
        {            
            Copy(notebook);
        }

        /// <summary>
        /// Overwrites every persisted property but leaves CenterX and CenterY untouched.
        /// </summary>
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

            // A source key of 2 replaces this instance's key; a null or absent key leaves it as it
            // was.
            if (notebook is MobileCore.Data.Interfaces.ISqlModel model && model.SqlId.HasValue)
                SqlId = model.SqlId;
        }
        
    }
}
