/*
 * Connection that is a sqlite-net row in table Connections and a Firestore-mappable object,
 * deriving from BaseReactiveModel. Name, Description, Color and Selection route their writes
 * through the base class's SetProperty; the remaining properties are plain auto-properties that
 * bypass it. Copy fills everything from any IConnection and keeps the local SqlId unless the
 * source carries one.
 */
using Newtonsoft.Json;
using Plugin.CloudFirestore.Attributes;
using ScatterNote.Data.Interfaces;
using SQLite;
using System;

namespace ScatterNote.Data.ReactiveModels
{
    [Table("Connections")]
    public class ConnectionReactiveModel :
        MobileCore.Data.BaseReactiveModel,
        IConnection,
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
                // Writes go through the base class's SetProperty with the backing field passed by
                // reference. Assigning the field directly would skip that handling.
                SetProperty(ref name, value);
            }
            get { return name; }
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
        /// The backing field name differs from the property: backgroundColor is what the Color
        /// property reads and writes.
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
        private MobileCore.Data.SelectionState selection;
        /// <summary>
        /// Carries both attributes: Firestore's [Ignored] and sqlite-net's [Ignore]. The selection
        /// therefore is neither synced nor given a column, and it resets when the object is rebuilt
        /// from storage.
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
        public bool Archived { get; set; }
        /// <summary>
        /// The two note links and the detail link are indexed columns for lookups. NotebookId is
        /// not indexed here, unlike in ConnectionSqlModel.
        /// </summary>
        [Indexed] public string Note1Id { get; set; }
        [Indexed] public string Note2Id { get; set; }
        [Indexed] public string ConnectionDetailId { get; set; }
        public string NotebookId { get; set; }
        public DateTime? Updated { get; set; }

        /// <summary>
        /// Defaults are assigned through the property setters, so Color passes through SetProperty.
        /// </summary>
        public ConnectionReactiveModel()
        {
            Color = "255 255 255 255";
            Archived = false;
        }

        public ConnectionReactiveModel(IConnection connection)
        {            
            // The copying constructor never runs the defaults above. Copy overwrites every
            // property, while SqlId stays null unless the source is an ISqlModel with a key.
            Copy(connection);
        }

        public void Copy(IConnection connection)
        {                        
            Id = connection.Id;
            UserID = connection.UserID;
            Name = connection.Name;
            Description = connection.Description;
            Color = connection.Color;
            Archived = connection.Archived;
            Selection = connection.Selection;
            Note1Id = connection.Note1Id;
            Note2Id = connection.Note2Id;
            ConnectionDetailId = connection.ConnectionDetailId;
            NotebookId = connection.NotebookId;
            Updated = connection.Updated;

            // The local key is only adopted when present. For example, a source SqlId of 12 copies
            // over, but a null key leaves this instance's key unchanged.
            if (connection is MobileCore.Data.Interfaces.ISqlModel model && model.SqlId.HasValue)
                SqlId = model.SqlId;
        }

        public override string ToString()
        {
            // Returns Name as is, which is null for an unnamed connection.
            return Name;
        }
    }
}
