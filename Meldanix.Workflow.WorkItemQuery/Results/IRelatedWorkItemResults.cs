
using Meldanix.Workflow.WorkItemQuery;

namespace Meldanix.Workflow.WorkItemQuery.Results
{
    /// <summary>
    /// Results for RelatedWorkItemsQuery or SubstitutedRelatedWorkItemsQuery.
    /// </summary>
    public interface IRelatedWorkItemResults
        : IWorkItemResultsBase,
        System.IDisposable,
        IWorkItemDisplay
    {
        /// <summary>
        /// Gets a value indicating whether the RelatedWorkItemResults has any work items.
        /// </summary>
        /// <returns>
        ///     True if the results have at least 1 work item, false if zero.
        /// </returns>
        bool HasWorkItems { get; }

    }
}
