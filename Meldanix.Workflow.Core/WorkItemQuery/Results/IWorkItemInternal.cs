
using Meldanix.Workflow.Core.WorkflowTablesQuery;
using Meldanix.Workflow.WorkItemQuery;
using Meldanix.Workflow.Core.WorkItemQuery.Query;
using Meldanix.Core;

namespace Meldanix.Workflow.Core.WorkItemQuery.Results
{
    /// <summary>
    /// Expose internal properties on the IWorkItemResults interface.
    /// </summary>
    public interface IWorkItemInternal
    {
        /// <summary>
        /// Settable so a results object can be linked to the query that produced it.
        /// </summary>
        IWorkItemQueryImpl Query { get; set; }
    }

    /// <summary>
    /// Exposes the legacy document results that a results object wraps.
    /// </summary>
    public interface IWorkItemLegacyResults
    {
        /// <summary>
        /// Gets the underlying Meldanix.Core.DocumentResults that the current object is wrapping.
        /// </summary>
        DocumentResults LegacyResults { get; }
    }
}
