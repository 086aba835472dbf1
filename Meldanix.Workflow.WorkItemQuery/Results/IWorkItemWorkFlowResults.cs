using System.Collections.Generic;

namespace Meldanix.Workflow.WorkItemQuery.Results
{
    /// <summary>
    /// Workitem workflow results.
    /// </summary>
    public interface IWorkItemWorkflowResults : IWorkItemResultsBase
    {
        /// <summary>
        /// Gets or sets a value indicating whether to AutoFeed.
        /// </summary>                
        bool AutoFeed { get; set; }

        /// <summary>
        /// Gets a value indicating whether to RetrieveAssignments.
        /// </summary>
        bool RetrieveAssignments { get; }

        /// <summary>
        /// Gets the current assignment id list.
        /// </summary>            
        IList<long> CurrentAssignmentIDList { get; }

        /// <summary>
        /// Gets or sets a value indicating whether to AutoWork.
        /// </summary>
        bool AutoWork { get; set; }

        /// <summary>
        /// Gets or sets the queue.
        /// </summary>              
        IQueue Queue { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether to release auto-feed lock
        /// on disposal of the item results.
        /// </summary>
        bool ReleaseAutoFeedLockOnDispose { get; set; }
    }    
}
