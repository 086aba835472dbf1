namespace Meldanix.Workflow.Internal
{
    /// <summary>
    /// This object is modeled after the schema tasklistxtask object [which is generated from the database]
    /// </summary>
    public interface ITaskListxTask
    {
        /// <summary>
        /// A single link from a task list to one task. The Is* flags tell whether TaskID refers to
        /// an action, a rule or a nested task list.
        /// </summary>
        long TaskListID { get; }
        long TaskID { get;  }
        bool IsAction { get; } 
        bool IsRule { get; } 
        bool IsTaskList { get; } 
        bool IsOnAbortTaskList { get; }
        /// <summary>
        /// This is the order of the task within its task list.
        /// </summary>
        long Sequence { get; }
    }
}
