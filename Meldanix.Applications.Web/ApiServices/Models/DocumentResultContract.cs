namespace Meldanix.Applications.Web.ApiServices.Models
{
    /// <summary>
    /// The result settings of a folder's document list (FolderDocumentContract.ResultContract).
    /// </summary>
    public class DocumentResultContract
    {
    }
}
