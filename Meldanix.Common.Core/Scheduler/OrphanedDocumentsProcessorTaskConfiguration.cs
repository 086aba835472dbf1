using System;
using Meldanix.Types;

namespace Meldanix.Common.Core.Scheduler {
    /// <summary>
    /// Settings of the orphaned documents processor task, which has none but its task ID. Kept as
    /// an element, as clients send it.
    /// </summary>
    public class OrphanedDocumentsProcessorTaskConfiguration : ModelBase, ISchedulerTaskConfiguration {
        public OrphanedDocumentsProcessorTaskConfiguration() {
        }

        /// <summary>Settings sent by a client as an element.</summary>
        public OrphanedDocumentsProcessorTaskConfiguration(Element element) : base(element) {
        }

        public long TaskID {
            get { return GetValue<long>("TaskID"); }
            set { SetValue("TaskID", value); }
        }

        public Element ToElement() {
            return BackingElement;
        }
    }
}
