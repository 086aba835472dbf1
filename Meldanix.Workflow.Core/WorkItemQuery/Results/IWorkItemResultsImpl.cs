using Meldanix.Workflow.WorkItemQuery.Results;

namespace Meldanix.Workflow.Core.WorkItemQuery.Results
{
    /// <summary>
    /// What every kind of work item results (documents, folders, WorkView objects, empty or
    /// combined sets) offers inside the workflow core: the public results, the queue and
    /// auto-feed settings, the query that made them and the legacy document results.
    /// </summary>
    public interface IWorkItemResultsImpl : IWorkItemResults, IWorkItemContentResults, IWorkItemWorkflowResults, IWorkItemLegacyResults
    {
    }
}
