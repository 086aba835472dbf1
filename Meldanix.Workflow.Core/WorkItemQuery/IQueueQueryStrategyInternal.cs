using Meldanix.Core;
using Meldanix.Workflow.WorkItemQuery;
using Meldanix.Workflow.Core.WorkflowTablesQuery;
using Meldanix.Workflow.Core.WorkItemQuery.QueryElements.WAM;

namespace Meldanix.Workflow.Core.WorkItemQuery
{
    /// <summary>
    /// Provides an interface for method calls related to queues.
    /// </summary>
    public interface IQueueQueryStrategyInternal : IQueueQueryStrategy
    {
        /// <summary>
        /// Gets the workflow tables query wrapper object.
        /// </summary>
        WorkflowTablesQueryWrapper WorkflowTablesQueryWrapper { get; }

        /// <summary>
        /// Creates a standard Query Element using this session.
        /// </summary>
        /// <param name="session">This represents the unique user id associated with this user session</param>
        /// <returns>The standard query element in a custom query element format</returns>
        CustomQueryElementBase CreateStandardQueryElement(ISession session);

        /// <summary>
        /// Creates a Approval query element using this specific session.
        /// </summary>
        /// <param name="session">This represents the unique user id associated with this user session</param>
        /// <returns>Approval queue query element base</returns>
        ApprovalQueueQueryElementBase CreateApprovalQueryElement(ISession session);

        /// <summary>
        /// Creates a query element that will load balance and own the work item.
        /// </summary>
        /// <param name="session">This represents the unique user id associated with this user session</param>
        /// <param name="standardQueryElement">the standard Query element</param>
        /// <returns>A custom query element format that's the Load balanced query</returns>
        CustomQueryElementBase CreateLoadBalanceAndOwnershipQueryElement(ISession session, CustomQueryElementBase standardQueryElement);

        /// <summary>
        /// This creates a "Assigned To" query element with the standard query element and the load balanced query element.
        /// </summary>
        /// <param name="standardQueryElement">The standard query element</param>
        /// <param name="loadBalancingQueryElement">The load balanced element</param>
        /// <returns>custom query element sub type of assigned to</returns>
        CustomQueryElementBase CreateAssignedToQueryElement(CustomQueryElementBase standardQueryElement, CustomQueryElementBase loadBalancingQueryElement);

        /// <summary>
        /// This creates a specific instance of the workItemQuery.
        /// </summary>
        /// <param name="session">This represents the unique user id associated with this user session</param>
        /// <param name="queryIn">the Query that we want to select work items from.</param>
        /// <returns>a specific instance of the workItemQuery</returns>
        IWorkItemQuery CreateWorkItemQuery(ISession session, IWorkItemQuery queryIn);
    }
}
