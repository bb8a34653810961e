/*
 * Plain record of a connection between two notes, named by Note1Id and Note2Id, inside the
 * notebook given by NotebookId. Its longer text lives in a separate detail record linked through
 * ConnectionDetailId. Any IConnection can be turned into this shape through the copying
 * constructor, which runs Copy and not the parameterless defaults.
 */
using System;
using Newtonsoft.Json;
using Plugin.CloudFirestore.Attributes;
using ScatterNote.Data.Interfaces;

namespace ScatterNote.Data.Models
{
    public class ConnectionModel :
        IConnection
    {
        [Id] public string Id { get; set; }
        public string UserID { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public string Color { get; set; }
        public bool Archived { get; set; }
        /// <summary>
        /// [Ignored] keeps the selection state out of Firestore mapping, so it exists only in
        /// memory.
        /// </summary>
        [Ignored]
        public MobileCore.Data.SelectionState Selection { get; set; }
        public string Note1Id { get; set; }
        public string Note2Id { get; set; }
        public string ConnectionDetailId { get; set; }
        public string NotebookId { get; set; }
        public DateTime? Updated { get; set; }

        /// <summary>
        /// New connections start with the fixed default color string and unarchived. Selection is
        /// left at its enum default value.
        /// </summary>
        public ConnectionModel()
        {
            Color = "255 255 255 255";
            Archived = false;
        }

        public ConnectionModel(IConnection connection)
        {
            Copy(connection);
        }

        /// <summary>
        /// Every property is overwritten, including the unstored Selection. A null source throws on
        /// the first read.
        /// </summary>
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
        }

    }
}
