using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Common.Core.Configuration;
using Meldanix.Workflow;

namespace Meldanix.Common.Core.Workflow.Tasks
{
    /// <summary>
    /// The context of issues that belong to no particular use of a task: it names no life cycle,
    /// queue or content type and cannot be changed.
    /// </summary>
    public sealed class NullConfigurationContext : IConfigurationContext
    {
        /// <summary>Gets the null context.</summary>
        public static readonly NullConfigurationContext Instance = new NullConfigurationContext();

        private NullConfigurationContext()
        {
        }

        public bool IsNullContext => true;

        public ItemID LifeCycleID => ItemID.None;

        public ItemID QueueID => ItemID.None;

        public ItemID ApprovalQueueID => ItemID.None;

        public ItemID ApprovalProcessID => ItemID.None;

        public IEnumerable<ItemID> ContentTypeItems
        {
            get => Enumerable.Empty<ItemID>();
            set => throw new InvalidOperationException("The null configuration context cannot be changed.");
        }

        public IEnumerable<WorkItemType> ContentTypes
        {
            get => Enumerable.Empty<WorkItemType>();
            set => throw new InvalidOperationException("The null configuration context cannot be changed.");
        }

        public bool IsReadOnly => true;

        public bool IsUnity => false;

        public bool IsAction => true;

        public IEnumerable<KeyValuePair<string, object>> GetSettings()
        {
            return Enumerable.Empty<KeyValuePair<string, object>>();
        }
    }
}
