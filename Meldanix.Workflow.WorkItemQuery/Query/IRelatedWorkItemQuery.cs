using Meldanix.Workflow.WorkItemQuery.Results;
using System.Collections.Generic;

namespace Meldanix.Workflow.WorkItemQuery.Query
{
    /// <summary>
    /// Provides a query interface that stores all of its filter criteria and 
    /// retrieves the collection of matching work items on request.
    /// </summary>
    public interface IRelatedWorkItemQuery
    {
        /// <summary>
        /// Executes the query an returns a collection of matching work items.
        /// Applies the substition criteria based on the substitution work items.
        /// </summary>
        /// <returns>Returns a populated collection of work items concordant with the provided query criteria and substitutions.</returns>
        IRelatedWorkItemResults GetWorkItems(IWorkItem primaryItem, IEnumerable<IWorkItem> substituteItems);

        /// <summary>
        /// Executes the query an returns a collection of matching work items.
        /// </summary>
        /// <returns>Returns a populated collection of work items concordant with the provided query criteria.</returns>
        IRelatedWorkItemResults GetWorkItems(IWorkItem primaryItem);
    }
}
