using System;

namespace Meldanix.Workflow.ChildWorkItems
{
    /// <summary>
    /// Provides basic information about a child work item
    /// </summary>
    public interface IChildWorkItemInfo
    {
        /// <summary>
        /// See <see cref="ChildWorkItemInfo.BatchId"/>
        /// </summary>
        long BatchId { get; }

        /// <summary>
        /// See <see cref="ChildWorkItemInfo.ID"/>
        /// </summary>
        WorkItemID ID { get; }

        /// <summary>
        /// See <see cref="ChildWorkItemInfo.UserID"/>
        /// </summary>
        long UserID { get; }

        /// <summary>
        /// See <see cref="ChildWorkItemInfo.LifeCycleID"/>
        /// </summary>
        long LifeCycleID { get; }

        /// <summary>
        /// See <see cref="ChildWorkItemInfo.QueueID"/>
        /// </summary>
        long QueueID { get; }

        /// <summary>
        /// See <see cref="ChildWorkItemInfo.CompletedLifeCycleID"/>
        /// </summary>
        long CompletedLifeCycleID { get; }

        /// <summary>
        /// See <see cref="ChildWorkItemInfo.CompletedQueueID"/>
        /// </summary>
        long CompletedQueueID { get; }

        /// <summary>
        /// See <see cref="ChildWorkItemInfo.Status"/>
        /// </summary>
        ChildWorkItemCompleteStatus Status { get; }

        /// <summary>
        /// See <see cref="ChildWorkItemInfo.CompletedTimestamp"/>
        /// </summary>
        DateTime CompletedTimestamp { get; }

        /// <summary>
        /// See <see cref="ChildWorkItemInfo.StatusLocalized"/>
        /// </summary>
        string StatusLocalized { get; }
    }
}
