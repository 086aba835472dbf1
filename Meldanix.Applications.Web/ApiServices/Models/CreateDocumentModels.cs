namespace Meldanix.Applications.Web.ApiServices.Models
{
    /// <summary>
    /// Token with the time at which it stops being valid.
    /// </summary>
    public class AdministrationAccess
    {
        public string Token { get; set; }
        public System.DateTime ExpirationTime { get; set; }
    }

    /// <summary>
    /// Class of information needed for Document Deletion 
    /// </summary>
    public class PurgeDocumentsContract
    {
        /// <summary>
        /// Starts as an empty list, so a caller can add entries without a null check.
        /// </summary>
        public System.Collections.Generic.List<PurgeDocument> PurgeDocumentList { get; set; } = new System.Collections.Generic.List<PurgeDocument>();
    }

    /// <summary>
    /// Details of the purge document 
    /// </summary>
    public class PurgeDocument
    {
        public string DocumentID { get; set; }
        public string DeletedBy { get; set; }
    }
}
