using Meldanix.Types;

namespace Meldanix.Common.Core.Workflow
{
    /// <summary>
    /// What the remove work items operation does: from which life cycle or queue it removes the
    /// work items, and whether it removes their load balancing and persistent properties. Sent to
    /// the server as an <see cref="Element"/>.
    /// </summary>
    public class RemoveWorkItemsConfiguration
    {
        public RemoveWorkItemsConfiguration()
        {
        }

        /// <summary>Reads the configuration from the element <see cref="ToElement"/> made.</summary>
        public RemoveWorkItemsConfiguration(Element element)
        {
            IsLifeCycle = element.GetRequestProperty(nameof(IsLifeCycle), false);
            LifeCycleOrQueueID = element.GetRequestProperty(nameof(LifeCycleOrQueueID), 0L);
            RemoveLoadBalancing = element.GetRequestProperty(nameof(RemoveLoadBalancing), false);
            RemovePersistentProperties = element.GetRequestProperty(nameof(RemovePersistentProperties), false);
            DisplayVerificationReport = element.GetRequestProperty(nameof(DisplayVerificationReport), false);
        }

        /// <summary>Gets or sets a value indicating whether <see cref="LifeCycleOrQueueID"/> is a life cycle (else a queue).</summary>
        public bool IsLifeCycle { get; set; }

        /// <summary>Gets or sets the life cycle or queue the work items are removed from.</summary>
        public long LifeCycleOrQueueID { get; set; }

        /// <summary>Gets or sets a value indicating whether load balancing assignments are removed.</summary>
        public bool RemoveLoadBalancing { get; set; }

        /// <summary>Gets or sets a value indicating whether persistent properties are removed.</summary>
        public bool RemovePersistentProperties { get; set; }

        /// <summary>Gets or sets a value indicating whether a verification report is made and shown.</summary>
        public bool DisplayVerificationReport { get; set; }

        /// <summary>Writes the configuration to an element.</summary>
        public Element ToElement()
        {
            var element = new Element("RemoveWorkItemsConfiguration");
            element[nameof(IsLifeCycle)] = IsLifeCycle;
            element[nameof(LifeCycleOrQueueID)] = LifeCycleOrQueueID;
            element[nameof(RemoveLoadBalancing)] = RemoveLoadBalancing;
            element[nameof(RemovePersistentProperties)] = RemovePersistentProperties;
            element[nameof(DisplayVerificationReport)] = DisplayVerificationReport;
            return element;
        }
    }
}
