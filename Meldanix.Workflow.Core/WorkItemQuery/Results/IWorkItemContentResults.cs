using System;

using Meldanix.Security;
using Meldanix.Workflow.Core.WorkflowTablesQuery;
using Meldanix.Workflow.Configuration;
using Meldanix.Workflow.WorkItemQuery;
using Meldanix.Workflow.Core.WorkItemQuery.Query;
using Meldanix.Workflow.Core.WorkItemQuery.Entity.CoreQuery;

namespace Meldanix.Workflow.Core.WorkItemQuery.Results
{
    /// <summary>
    /// Provides an interface for methods and properties relating to Related Document Type query results.
    /// </summary>
    public interface IWorkItemContentResults : IWorkItemInternal, IWorkItemDisplay, IDisposable
    {
        /// <summary>
        /// Updates the content and properties of the returned items in IWorkItemResults.
        /// This will only happen for work items that are checked out to the user in this results object.
        /// </summary>
        void Refresh();

        /// <summary>
        /// Gets or sets whether the security keywords should be respected.
        /// </summary>
        bool RespectSecurityKeywords { get; set; }
    }
}
