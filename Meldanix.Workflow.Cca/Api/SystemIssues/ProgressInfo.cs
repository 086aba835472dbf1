/*
 * Pairs a category with a progress text; both are null unless set.
 */
namespace Meldanix.Workflow.Cca.Api.SystemIssues
{
    public class ProgressInfo
    {
        public CategoryModel Category { get; set; }

        public string ProgressText { get; set; }
    }
}
