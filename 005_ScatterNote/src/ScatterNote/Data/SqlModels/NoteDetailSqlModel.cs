/*
 * Local SQLite row for note detail text in table NoteDetail, implementing INoteDetail and
 * ISqlModel without the reactive base class. Id is an indexed column rather than a Firestore
 * identifier, and SqlId is the auto-increment key. Copy moves the text fields and adopts the key
 * only from a source that has one.
 */
using System;
using Newtonsoft.Json;
using Plugin.CloudFirestore.Attributes;
using ScatterNote.Data.Interfaces;
using SQLite;

namespace ScatterNote.Data.SqlModels
{
    [Table("NoteDetail")]
    public class NoteDetailSqlModel : INoteDetail, MobileCore.Data.Interfaces.ISqlModel
    {
        /// <summary>
        /// Nullable auto-increment key; it remains null on instances built from non-SQL sources.
        /// </summary>
        [PrimaryKey, AutoIncrement] public int? SqlId { get; set; }
        [Indexed] public string Id { get; set; }

        public string UserID { get; set; }
        public string FullText { get; set; }
        public DateTime? Updated { get; set; }

        public NoteDetailSqlModel()
        {
                
        }
        
        public NoteDetailSqlModel(INoteDetail noteDetail)
        {
            Copy(noteDetail);
        }
        
        public void Copy(INoteDetail noteDetail)
        {            
            Id = noteDetail.Id;
            UserID = noteDetail.UserID;
            FullText = noteDetail.FullText;
            Updated = noteDetail.Updated;

            // A target key of 1 stays 1 when the source key is null, and becomes 4 when the source
            // key is 4.
            if (noteDetail is MobileCore.Data.Interfaces.ISqlModel model && model.SqlId.HasValue)
            {
                SqlId = model.SqlId;
            }            
        }                

    }
}
