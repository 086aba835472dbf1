namespace Meldanix.Applications.Web.ApiServices.Models
{
    /// <summary>
    /// A keyword record of a folder type query (FolderTypeQueryContract.KeywordRecords).
    /// </summary>
    public class DocumentQueryKeywordRecord
    {
    }
}
