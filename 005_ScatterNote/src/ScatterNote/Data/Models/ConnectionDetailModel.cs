/*
 * Plain record for a connection's detail text, implementing IConnectionDetail. The copying
 * constructor fills it from any other implementation through Copy. Id carries the Firestore [Id]
 * attribute, so it holds the document identifier rather than a stored field.
 */
using System;
using Newtonsoft.Json;
using Plugin.CloudFirestore.Attributes;
using ScatterNote.Data.Interfaces;

namespace ScatterNote.Data.Models
{
    public class ConnectionDetailModel :
        IConnectionDetail
    {
        [Id] public string Id { get; set; }

        public string UserID { get; set; }
        public string FullText { get; set; }
        public DateTime? Updated { get; set; }

        public ConnectionDetailModel()
        {
                
        }
        
        public ConnectionDetailModel(IConnectionDetail connectionDetail)
        {
            Copy(connectionDetail);
        }

        /// <summary>
        /// Overwrites all four properties from the source, including nulls. A null argument throws
        /// NullReferenceException on the first read.
        /// </summary>
        public void Copy(IConnectionDetail connectionDetail)
        {            
            Id = connectionDetail.Id;
            UserID = connectionDetail.UserID;
            FullText = connectionDetail.FullText;
            Updated = connectionDetail.Updated;
        }                

    }
}
