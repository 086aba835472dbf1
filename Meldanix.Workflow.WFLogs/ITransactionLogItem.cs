using System;

namespace Meldanix.Workflow.WFLogs
{
    /// <summary>
    /// One entry of the workflow transaction log: what happened to which work item, in which
    /// life cycle and queue, by whom and when.
    /// </summary>
    public interface ITransactionLogItem
    {
        long ID { get; }

        long LifeCycleID { get; }

        long QueueID { get; }

        long ContentID { get; }

        WorkItemType ContentType { get; }

        long UserID { get; }

        string DisplayName { get; }

        DateTime LogDate { get; }

        ObjectType ObjectType { get; }

        string ObjectTypeName { get; }

        long ObjectID { get; }

        string ObjectName { get; }

        string Message { get; }

        ILifeCycle LifeCycle { get; }

        string LifeCycleName { get; }

        IQueue Queue { get; }

        string QueueName { get; }
    }
}
