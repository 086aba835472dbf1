using Meldanix.Types;
using Meldanix.Security;
using Meldanix.Workflow.Core.Security;
using Meldanix.Workflow.Configuration;
using Meldanix.Workflow.WorkItemQuery;
using Meldanix.Workflow.WorkItemQuery.Results;
using Meldanix.Workflow.Core.WorkItemQuery.Results;
using Meldanix.Workflow.Core.WorkItemQuery.Query;

namespace Meldanix.Workflow.Core.Portfolios
{
    /// <summary>
    /// Provides access to the work items that are related through a portfolio.
    /// </summary>
    public interface IPortfolioResults : IRelatedWorkItemResults, IWorkItemDisplay
    {
        /// <summary>
        /// Gets whether or not the IWorkItemResults has any items within it.
        /// </summary>
        bool HasItems { get; }
    }
}
