namespace Meldanix.Workflow.Providers {
    /// <summary>
    /// Provides events.
    /// </summary>
    public interface IEventProvider {
        /// <summary>
        /// Retrieves the event with the given ID.
        /// </summary>
        /// <param name="dataSourceName">The name of the data source.</param>
        /// <param name="id">The ID of the event.</param>
        /// <returns>The requested event.</returns>
        IEvent GetEvent(string dataSourceName, long id);

        /// <summary>
        /// Retrieves the event associated with an event task list.
        /// </summary>
        /// <param name="dataSourceName">The name of the data source.</param>
        /// <param name="taskListID">The ID of the event task list.</param>
        /// <returns>The requested event.</returns>
        IEvent GetEventForEventTaskList(string dataSourceName, long taskListID);

        /// <summary>
        /// Retrieves all of the events.
        /// </summary>
        /// <param name="dataSourceName">The name of the data source.</param>
        /// <returns>All of the events.</returns>
        ICoreObjectList<IEvent> GetEvents(string dataSourceName);
    }
}
