/*
 * Outcome of a system issues run: report text, ReportDocumentId and one combined item count.
 */
namespace Meldanix.Workflow.Cca.Api.SystemIssues
{
    public class SystemIssuesResultsModel
    {
        public string Report { get; set; }
        public long ReportDocumentId { get; set; }
        public int TotalNumberOfItemsFoundOrRepaired { get; set; }
    }
}
