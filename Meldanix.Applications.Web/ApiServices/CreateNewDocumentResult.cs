namespace Meldanix.Applications.Web.ApiServices
{
    /// <summary>
    /// What DocumentService.CreateDocument returns: the new document's and revision's IDs, or,
    /// when the creation failed, IDs of 0 and a message for the user.
    /// </summary>
    public class CreateNewDocumentResult
    {
        public long DocumentID { get; set; }
        public long RevisionID { get; set; }
        public string Message { get; set; }
    }
}
