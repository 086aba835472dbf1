/*
 * Extends the base document query contract with the folder and the template to query.
 */
using Meldanix.Common.Core;

namespace Meldanix.Applications.Web.ApiServices.Models
{
    public class FolderDocQueryExecuteContract : BaseDocQueryExecuteContract
    {
        public long FolderId { get; set; }
        public long TemplateId { get; set; }
    }
}
