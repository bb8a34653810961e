/*
 * Local SQLite row for a connection in table Connection, implementing IConnection and ISqlModel
 * without the reactive base class. All properties are plain auto-properties. Id is an indexed
 * column, and every link field is indexed for lookups. Copy takes everything from any IConnection
 * and adopts SqlId only from a source that has one.
 */
using System;
using Newtonsoft.Json;
using Plugin.CloudFirestore.Attributes;
using ScatterNote.Data.Interfaces;
using SQLite;

namespace ScatterNote.Data.SqlModels
{
    [Table("Connection")]
    public class ConnectionSqlModel :
        IConnection,
        MobileCore.Data.Interfaces.ISqlModel
    {
        /// <summary>
        /// Local auto-increment key, distinct from the Id column.
        /// </summary>
        [PrimaryKey, AutoIncrement] public int? SqlId { get; set; }
        [Indexed] public string Id { get; set; }
        public string UserID { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public string Color { get; set; }
        public bool Archived { get; set; }
        /// <summary>
        /// Only sqlite-net's [Ignore] is applied, so selection gets no column but is still copied
        /// in memory by Copy.
        /// </summary>
        [Ignore]
        public MobileCore.Data.SelectionState Selection { get; set; }
        /// <summary>
        /// All four link columns are indexed, including NotebookId, which the reactive connection
        /// leaves unindexed.
        /// </summary>
        [Indexed] public string Note1Id { get; set; }
        [Indexed] public string Note2Id { get; set; }
        [Indexed] public string ConnectionDetailId { get; set; }
        [Indexed] public string NotebookId { get; set; }
        public DateTime? Updated { get; set; }

        /// <summary>
        /// New rows start with the fixed default color string and unarchived. Selection keeps its
        /// enum default.
        /// </summary>
        public ConnectionSqlModel()
        {
            Color = "255 255 255 255";
            Archived = false;
        }

        public ConnectionSqlModel(IConnection connection)
        {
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

            // Adopts the source key only when it has a value. A target key of 3 and a source key
            // of 11 gives 11; a null source key keeps 3.
            if (connection is MobileCore.Data.Interfaces.ISqlModel model && model.SqlId.HasValue)
            {
                SqlId = model.SqlId;
            }            
        }        
        
    }
}
