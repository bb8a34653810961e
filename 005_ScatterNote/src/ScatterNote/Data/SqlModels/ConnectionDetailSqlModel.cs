/*
 * Local SQLite row for connection detail text in table ConnectionDetail. It implements
 * IConnectionDetail and ISqlModel without the reactive base class. Here Id is an indexed column
 * rather than the Firestore document identifier, and SqlId is the auto-increment primary key. Copy
 * takes the shared fields from any implementation and the key only when the source has one.
 */
using System;
using Newtonsoft.Json;
using Plugin.CloudFirestore.Attributes;
using ScatterNote.Data.Interfaces;
using SQLite;

namespace ScatterNote.Data.SqlModels
{
    [Table("ConnectionDetail")]
    public class ConnectionDetailSqlModel : IConnectionDetail, MobileCore.Data.Interfaces.ISqlModel
    {
        /// <summary>
        /// Nullable auto-increment key; it stays null when the source is not an ISqlModel with a
        /// value.
        /// </summary>
        [PrimaryKey, AutoIncrement] public int? SqlId { get; set; }
        [Indexed] public string Id { get; set; }

        public string UserID { get; set; }
        public string FullText { get; set; }
        public DateTime? Updated { get; set; }

        public ConnectionDetailSqlModel()
        {
                
        }
        
        public ConnectionDetailSqlModel(IConnectionDetail connectionDetail)
        {
            Copy(connectionDetail);
        }
        
        public void Copy(IConnectionDetail connectionDetail)
        {            
            Id = connectionDetail.Id;
            UserID = connectionDetail.UserID;
            FullText = connectionDetail.FullText;
            Updated = connectionDetail.Updated;

            // With a target key of 6, a source key of null keeps 6, and a source key of 10
            // replaces it with 10.
            if (connectionDetail is MobileCore.Data.Interfaces.ISqlModel model && model.SqlId.HasValue)
            {
                SqlId = model.SqlId;
            }            
        }                


    }
}
