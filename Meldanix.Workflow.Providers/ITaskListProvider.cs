using System.Collections.Generic;

namespace Meldanix.Workflow.Providers {
    /// <summary>
    /// Provides task lists.
    /// </summary>
    public interface ITaskListProvider {
        /// <summary>
        /// Retrieves all of the tasklists.
        /// </summary>
        /// <param name="dataSourceName">The name of the data source.</param>
        /// <returns>All of the tasklists.</returns>
        ICoreObjectList<ITaskList> GetTaskLists(string dataSourceName);

        /// <summary>
        /// Retrieves all of the tasklists.
        /// </summary>
        /// <param name="session">The session.</param>
        /// <returns>All of the tasklists.</returns>
        ICoreObjectList<ITaskList> GetTaskLists(ISession session);

        /// <summary>
        /// Retrieves the task list with the given ID.
        /// </summary>
        /// <param name="dataSourceName">The name of the data source.</param>
        /// <param name="id">The id of the task list to retrieve</param>
        /// <returns>The requested task list.</returns>
        ITaskList GetTaskList(string dataSourceName, long id);

        /// <summary>
        /// Retrieves the task list properties for a specified task list ID.
        /// </summary>
        /// <param name="session">The session.</param>
        /// <param name="id">The ID of the task list to retrieve.</param>
        /// <returns>The task list properties.</returns>
        ITaskList GetTaskList(ISession session, long id);

        /// <summary>
        /// Retrieves all of the adhoc task lists.
        /// </summary>
        /// <param name="session">The session.</param>
        /// <returns>All of the adhoc task lists.</returns>
        ICoreObjectList<ITaskList> GetAdhocTasks(ISession session);

        /// <summary>
        /// Retrieves a system task.
        /// </summary>
        /// <param name="session">The session.</param>
        /// <param name="systemTaskID">The ID of the system task.</param>
        /// <returns></returns>
        ITaskList GetSystemTask(ISession session, long systemTaskID);

        /// <summary>
        /// Retrieves all system tasks for a classification/item type.
        /// </summary>
        /// <param name="session">The session to use for data access.</param>
        /// <param name="workItemType">The work item type containing the itemTypeID.</param>
        /// <param name="itemTypeID">The item type ID for which to get tasks.</param>
        /// <returns>List of tasks.</returns>
        ICoreObjectList<ITaskList> GetSystemTasksForItemType(ISession session, WorkItemType workItemType, long itemTypeID);

        /// <summary>
        /// Medical record system tasks for one item type.
        /// </summary>
        ICoreObjectList<ITaskList> GetMedicalRecordSystemTasksForItemType(ISession session, long itemTypeID);

        /// <summary>
        /// System tasks that apply across the given set of work items.
        /// </summary>
        ICoreObjectList<ITaskList> GetSystemTasks(ISession session, IEnumerable<IWorkItem> workItemList);
    }
}
