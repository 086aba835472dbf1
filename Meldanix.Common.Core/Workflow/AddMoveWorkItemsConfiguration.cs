using Meldanix.Types;

namespace Meldanix.Common.Core.Workflow
{
    /// <summary>
    /// What the add/move work items operation does: from which queue to which, and what happens to
    /// ownership, load balancing and properties. Sent to the server as an <see cref="Element"/>.
    /// </summary>
    public class AddMoveWorkItemsConfiguration
    {
        public AddMoveWorkItemsConfiguration()
        {
        }

        /// <summary>Reads the configuration from the element <see cref="ToElement"/> made.</summary>
        public AddMoveWorkItemsConfiguration(Element element)
        {
            SourceQueueID = element.GetRequestProperty(nameof(SourceQueueID), 0L);
            DestinationQueueID = element.GetRequestProperty(nameof(DestinationQueueID), 0L);
            AddWorkItems = element.GetRequestProperty(nameof(AddWorkItems), false);
            ExecuteSystemWork = element.GetRequestProperty(nameof(ExecuteSystemWork), false);
            IncludePersistentProperties = element.GetRequestProperty(nameof(IncludePersistentProperties), false);
            SameEntryToQueueDate = element.GetRequestProperty(nameof(SameEntryToQueueDate), false);
            DisplayVerificationReport = element.GetRequestProperty(nameof(DisplayVerificationReport), false);
            LoadBalancingSelection = (LoadBalancingOptions)element.GetRequestProperty(nameof(LoadBalancingSelection), 0L);
            OwnershipSelection = (OwnershipOptions)element.GetRequestProperty(nameof(OwnershipSelection), 0L);
        }

        /// <summary>Gets or sets the queue the work items are taken from.</summary>
        public long SourceQueueID { get; set; }

        /// <summary>Gets or sets the queue the work items go to.</summary>
        public long DestinationQueueID { get; set; }

        /// <summary>Gets or sets a value indicating whether the items are added (kept in the source queue) rather than moved.</summary>
        public bool AddWorkItems { get; set; }

        /// <summary>Gets or sets a value indicating whether the destination queue's system work runs.</summary>
        public bool ExecuteSystemWork { get; set; }

        /// <summary>Gets or sets a value indicating whether the persistent properties go with the items.</summary>
        public bool IncludePersistentProperties { get; set; }

        /// <summary>Gets or sets a value indicating whether the items keep their entry to queue date.</summary>
        public bool SameEntryToQueueDate { get; set; }

        /// <summary>Gets or sets a value indicating whether a verification report is made and shown.</summary>
        public bool DisplayVerificationReport { get; set; }

        /// <summary>Gets or sets what happens to load balancing assignments.</summary>
        public LoadBalancingOptions LoadBalancingSelection { get; set; }

        /// <summary>Gets or sets what happens to ownership.</summary>
        public OwnershipOptions OwnershipSelection { get; set; }

        /// <summary>Writes the configuration to an element.</summary>
        public Element ToElement()
        {
            var element = new Element("AddMoveWorkItemsConfiguration");
            element[nameof(SourceQueueID)] = SourceQueueID;
            element[nameof(DestinationQueueID)] = DestinationQueueID;
            element[nameof(AddWorkItems)] = AddWorkItems;
            element[nameof(ExecuteSystemWork)] = ExecuteSystemWork;
            element[nameof(IncludePersistentProperties)] = IncludePersistentProperties;
            element[nameof(SameEntryToQueueDate)] = SameEntryToQueueDate;
            element[nameof(DisplayVerificationReport)] = DisplayVerificationReport;
            element[nameof(LoadBalancingSelection)] = (long)LoadBalancingSelection;
            element[nameof(OwnershipSelection)] = (long)OwnershipSelection;
            return element;
        }
    }
}
