namespace Meldanix.Applications.Web.ApiServices.Models
{
    /// <summary>
    /// A keyword of a folder type query (FolderTypeQueryContract.Keywords).
    /// </summary>
    public class DocumentQueryKeyword
    {
    }
}
