using System.Collections.Generic;
using System.Linq;
using Meldanix.Workflow.PropertyBags;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Workflow.Services
{
    /// <summary>
    /// Options a caller of <see cref="ITaskExecutionService"/> sets for one execution; the service
    /// hands them on to the task executor.
    /// </summary>
    public class TaskExecutionSettings
    {
        /// <summary>The kinds of suspension the execution may stop at; none by default.</summary>
        public IEnumerable<SuspendedTaskType> AllowedSuspendedTaskTypes { get; set; } = Enumerable.Empty<SuspendedTaskType>();

        /// <summary>Whether a locked work item throws; it does by default.</summary>
        public bool ThrowOnWorkItemLocked { get; set; } = true;

        /// <summary>Whether tasks run on work items that another user holds the workflow lock of.</summary>
        public bool ExecuteOnLockedWorkItems { get; set; }

        /// <summary>Whether the work items are checked to be in the queue first.</summary>
        public bool ValidateWorkItemsInQueue { get; set; }

        public bool FromWorkFolder { get; set; }

        public long AssociatedPrimaryWorkItemID { get; set; }

        public bool RespectOwnership { get; set; }

        public IScopedPropertyBag ScopedPropertyBag { get; set; }

        public bool? EnableBreakpoints { get; set; }

        public bool? EnableStepbreakpoints { get; set; }

        /// <summary>When set, the remaining count of the batch, which the executor then keeps as given.</summary>
        public long? BatchItemsRemaining { get; set; }

        /// <summary>When set, whether the first work item of the batch is being run.</summary>
        public bool? IsFirstWorkItem { get; set; }
    }
}
