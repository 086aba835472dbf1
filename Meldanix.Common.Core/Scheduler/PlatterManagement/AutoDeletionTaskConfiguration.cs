using System;
using Meldanix.Types;

namespace Meldanix.Common.Core.Scheduler.PlatterManagement {
    /// <summary>
    /// The settings of an auto deletion scheduler task, read from its autodeltask row; as an
    /// element for clients.
    /// </summary>
    public class AutoDeletionTaskConfiguration : ISchedulerTaskConfiguration {
        public AutoDeletionTaskConfiguration(FenteLor.autodeltask dataObject) {
            TaskID = dataObject.schedtasknum;
            Parallelism = dataObject.parallelism;
            Flags = dataObject.flags;
        }
        /// <summary>Settings sent by a client as an element.</summary>
        public AutoDeletionTaskConfiguration(Element element) {
            var values = new ModelBase(element);
            TaskID = values.GetValue<long>("TaskID");
            Parallelism = values.GetValue<long>("Parallelism");
            Flags = values.GetValue<long>("Flags");
        }
        public long TaskID { get; set; }
        public long Parallelism { get; set; }
        public long Flags { get; set; }
        public Element ToElement() {
            return new Element("AutoDeletionTaskConfiguration", "TaskID", TaskID, "Parallelism", Parallelism, "Flags", Flags);
        }
    }
}
