/*
 * Extends the base document query contract with a folder, a filter, and posted data kept as a
 * string.
 */
using Meldanix.Common.Core;

namespace Meldanix.Applications.Web.ApiServices.Models
{
    public class FolderFilteredDocumentContract : BaseDocQueryExecuteContract
    {
        public long FolderId { get; set; }
        public long FilterId { get; set; }
        public string PostData { get; set; }
    }
}
