using System;
using System.Collections.Generic;
using Meldanix.Workflow.Shared;


namespace Meldanix.Workflow
{
    /// <summary>
    /// Pairs the ad hoc tasks for each queue with the system tasks for one work item; both are
    /// stored by reference, not copied.
    /// </summary>
    public class WorkItemAdHocAndSystemTasks
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="WorkItemAdHocAndSystemTasks"/> class.
        /// </summary>
        /// <param name="adhocTasks"> The ad hoc task list. A possibly empty dictionary of ad hoc tasks. </param>
        /// <param name="systemTasks"> The system tasklist tasks. A possibly empty list of tasks. </param>
        /// <exception cref="ArgumentNullException"> If adhocTasks or systemTasks is null. </exception>
        public WorkItemAdHocAndSystemTasks(
            IReadOnlyDictionary<IQueue, IEnumerable<ITaskList>> adhocTasks,
            IEnumerable<ITaskList> systemTasks)
        {
            Guard.VerifyArgumentNotNull(adhocTasks, nameof(adhocTasks));
            Guard.VerifyArgumentNotNull(systemTasks, nameof(systemTasks));

            this.AdHocTasks = adhocTasks;
            this.SystemTasks = systemTasks;
        }

        /// <summary>
        /// Gets the readonly dictionary of ad hoc tasks.
        /// </summary>
        public IReadOnlyDictionary<IQueue, IEnumerable<ITaskList>> AdHocTasks { get; private set; }

        /// <summary>
        /// Gets the collection of system work tasks.
        /// </summary>
        public IEnumerable<ITaskList> SystemTasks { get; private set; }
    }
}
