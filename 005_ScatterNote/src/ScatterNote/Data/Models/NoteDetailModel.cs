/*
 * Plain record for a note's detail text, implementing INoteDetail. The copying constructor fills
 * it from any other implementation through Copy. The Firestore [Id] attribute binds Id to the
 * document identifier.
 */
using System;
using Newtonsoft.Json;
using Plugin.CloudFirestore.Attributes;
using ScatterNote.Data.Interfaces;

namespace ScatterNote.Data.Models
{
    public class NoteDetailModel :
        INoteDetail
    {
        [Id] public string Id { get; set; }

        public string UserID { get; set; }
        public string FullText { get; set; }
        public DateTime? Updated { get; set; }

        public NoteDetailModel()
        {
                
        }
        
        public NoteDetailModel(INoteDetail noteDetail)
        {
            Copy(noteDetail);
        }
        
        /// <summary>
        /// Overwrites all four properties, nulls included. A null argument throws
        /// NullReferenceException.
        /// </summary>
        public void Copy(INoteDetail noteDetail)
        {            
            Id = noteDetail.Id;
            UserID = noteDetail.UserID;
            FullText = noteDetail.FullText;
            Updated = noteDetail.Updated;
        }                
        
    }
}
