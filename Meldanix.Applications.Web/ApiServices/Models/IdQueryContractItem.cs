namespace Meldanix.Applications.Web.ApiServices.Models
{
    /// <summary>
    /// A category of a folder type query, named by its ID (FolderTypeQueryContract.Categories).
    /// </summary>
    public class IdQueryContractItem
    {
    }
}
