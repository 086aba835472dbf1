using System;

namespace Meldanix.Workflow.ChildWorkItems
{
    /// <summary>
    /// Provides basic information about a Parent Work Item 
    /// </summary>
    public interface IParentWorkItemInfo
    {
        /// <summary>
        /// See <see cref="ParentWorkItemInfo.BatchId"/>
        /// </summary>
        long BatchId { get; }

        /// <summary>
        /// See <see cref="ParentWorkItemInfo.ID"/>
        /// </summary>
        WorkItemID ID { get; }

        /// <summary>
        /// See <see cref="ParentWorkItemInfo.CreatedTimestamp"/>
        /// </summary>
        DateTime CreatedTimestamp { get; }

        /// <summary>
        /// See <see cref="ParentWorkItemInfo.UserID"/>
        /// </summary>
        long UserID { get; }

        /// <summary>
        /// See <see cref="ParentWorkItemInfo.LifeCycleID"/>
        /// </summary>
        long LifeCycleID { get; }

        /// <summary>
        /// See <see cref="ParentWorkItemInfo.QueueID"/>
        /// </summary>
        long QueueID { get; }

        /// <summary>
        /// See <see cref="ParentWorkItemInfo.CompleteQueueID"/>
        /// </summary>
        long CompleteQueueID { get; }

        /// <summary>
        /// See <see cref="ParentWorkItemInfo.InitialChildCount"/>
        /// </summary>
        long InitialChildCount { get; }
    }
}
