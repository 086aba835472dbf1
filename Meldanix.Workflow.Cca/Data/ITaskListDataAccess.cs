using Schema = FenteLor;
using System.Data.Common;

namespace Meldanix.Workflow.Cca.Data
{
    /// <summary>
    /// Defines data access functions for interacting with <see cref="TaskList"/> instances.
    /// </summary>
    internal interface ITaskListDataAccess
    {
        #region Task List Collection Retrieval

        /// <summary>
        /// Retrieves the <see cref="TaskList"/> object identified by the specified ID.
        /// If no Task List is found, returns null.
        /// </summary>
        TaskList GetTaskListById( long id );

        #endregion

        #region Task ListCreationUpdateDelete

        /// <summary>
        /// Creates an instance of <see cref="TaskList"/> from the <see cref="FenteLor.tasklist"/> schema object.
        /// </summary>
        TaskList CreateTaskList( Schema.tasklist dataObject );

        /// <summary>
        /// Deletes the Task List identified by the specified ID,
        /// removes all entries in TaskListXTask where this TaskList
        /// is referenced, and then removes all owned entries in singlevalue and multivalue tables.
        /// </summary>
        void Delete( long id );

        /// <summary>
        /// Deletes the Task List identified by the specified ID,
        /// removes all entries in TaskListXTask where this TaskList
        /// is referenced, and then removes all owned entries in singlevalue and multivalue tables.
        /// This operation is performed within the scope of the provided transaction.
        /// </summary>
        void Delete( DbTransaction transaction, long id );

        /// <summary>
        /// Indicates whether the task list is used as a pre-defined work item (pretransition, post transition, timer checkpoint)
        /// </summary>
        bool IsInUsePreDefinedTaskList( long id );

        /// <summary>
        /// Indicates whether the task list is used as a pre-defined work item (pretransition, post transition, timer checkpoint)
        /// </summary>
        bool IsInUsePreDefinedTaskList( DbTransaction transaction, long id );
        
        /// <summary>
        /// Returns true if a task list in the system task identified by <paramref name="systemTaskId"/> has name <paramref name="name"/>.
        /// Used to validate that a task list name does not conflict with an existing task list in the same system task scope.
        /// </summary>
        bool IsSystemTaskTaskListNameInUse( long systemTaskId, string name );

        /// <summary>
        /// Adds the provided task list as a child task list of the task list identified by the parent task list id.
        /// </summary>
        void AddTaskListToTaskList( long taskListId, long toTaskListId );

        /// <summary>
        /// Returns true iff the provided task list is a child task list of the task list identified by the parent task list id.
        /// </summary>
        bool IsTaskListInTaskList( long taskListId, long toTaskListId );
        #endregion
    }
}
