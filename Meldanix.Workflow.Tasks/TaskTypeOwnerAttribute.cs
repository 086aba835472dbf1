using System;

namespace Meldanix.Workflow.Tasks {
    /// <summary>
    /// Indicate which business unit owns a task type.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
    public class TaskTypeOwnerAttribute : Attribute {
        /// <summary>
        /// Create an instance of TaskTypeOwnerAttribute
        /// </summary>
        public TaskTypeOwnerAttribute(TaskTypeOwner owner) {
            // AllowMultiple is false, so a class carries at most one owner.
            Owner = owner;
        }
        /// <summary>
        /// The business unit owning the task type
        /// </summary>
        public TaskTypeOwner Owner { get; private set; }
    }
}
