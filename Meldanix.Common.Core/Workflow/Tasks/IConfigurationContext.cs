using System.Collections.Generic;
using Meldanix.Common.Core.Configuration;
using Meldanix.Workflow;

namespace Meldanix.Common.Core.Workflow.Tasks
{
    /// <summary>
    /// Where a task's configuration is used: its life cycle, queue, approval queue and process, and
    /// the content types of the items it works on.
    /// </summary>
    public interface IConfigurationContext
    {
        /// <summary>Gets a value indicating whether this is the context of no item.</summary>
        bool IsNullContext { get; }

        ItemID LifeCycleID { get; }

        ItemID QueueID { get; }

        ItemID ApprovalQueueID { get; }

        ItemID ApprovalProcessID { get; }

        /// <summary>Gets or sets the content type items (document types, classes, ...) the task works on.</summary>
        IEnumerable<ItemID> ContentTypeItems { get; set; }

        /// <summary>Gets or sets the work item types the task works on.</summary>
        IEnumerable<WorkItemType> ContentTypes { get; set; }

        bool IsReadOnly { get; }

        /// <summary>Gets a value indicating whether the life cycle is a Unity life cycle.</summary>
        bool IsUnity { get; }

        /// <summary>Gets a value indicating whether the task is an action (rather than a rule).</summary>
        bool IsAction { get; }

        /// <summary>Gets the settings of the context as name and value pairs.</summary>
        IEnumerable<KeyValuePair<string, object>> GetSettings();
    }
}
