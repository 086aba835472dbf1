using System;
using FenteLor;

namespace Meldanix.Common.Core.Scheduler {
    /// <summary>A scheduler task group (the worker pool whose services run its tasks).</summary>
    public class TaskGroupInfo {
        /// <summary>A new task group, not yet stored.</summary>
        public TaskGroupInfo() {
        }

        /// <summary>A stored task group built from its row.</summary>
        public TaskGroupInfo(schedulerworkerpool dataObject) {
            if (dataObject == null) {
                throw new ArgumentNullException(nameof(dataObject));
            }
            ID = dataObject.workerpoolnum;
            Name = dataObject.workerpoolname;
        }

        public long ID { get; set; }

        public string Name { get; set; }

        /// <summary>Checks what a task group needs before it is stored.</summary>
        public void Validate() {
            if (string.IsNullOrWhiteSpace(Name)) {
                throw new ArgumentException("The task group has no name");
            }
        }

        public override string ToString() {
            return string.Format("{0} ({1})", Name, ID);
        }
    }
}
