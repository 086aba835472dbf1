namespace Meldanix.Workflow.Providers {
    /// <summary>
    /// Provides queues.
    /// </summary>
    public interface IQueueProvider {
        /// <summary>
        /// Retrieves all of the queues.
        /// </summary>
        /// <param name="dataSourceName">The name of the data source.</param>
        /// <returns>All of the queues.</returns>
        ICoreObjectList<IQueue> GetQueues(string dataSourceName);

        /// <summary>
        /// Retrieves all of the queues.
        /// </summary>
        /// <param name="session">The session.</param>
        /// <returns>All of the queues.</returns>
        ICoreObjectList<IQueue> GetQueues(ISession session);

        /// <summary>
        /// Uncached form of GetQueues for the session.
        /// </summary>
        ICoreObjectList<IQueue> GetQueuesNoCache(ISession session);

        /// <summary>
        /// Retrieves the queue properties for a specified ID.
        /// </summary>
        /// <param name="dataSourceName">The name of the data source.</param>
        /// <param name="id">The ID of the queue to retrieve.</param>
        /// <returns>The requested queue.</returns>
        IQueue GetQueue(string dataSourceName, long id);

        /// <summary>
        /// Uncached single-queue lookup.
        /// </summary>
        IQueue GetQueueNoCache(string dataSourceName, long id);

        /// <summary>
        /// Retrieve a list of all the queues for the user.
        /// </summary>
        /// <param name="session">The session to use for data access.</param>
        /// <param name="option">Specifies which type of queue to get.</param>
        /// <param name="includeHiddenQueues">Set to true to include hidden queues in the results.</param>
        /// <returns></returns>
        ICoreObjectList<IQueue> GetQueues(ISession session, QueueUserOption option, bool includeHiddenQueues = false);

        /// <summary>
        /// Retrieve a list of all the latest queues for the user.
        /// </summary>
        /// <param name="session">The session to use for data access.</param>
        /// <param name="option">The type of queues to return.</param>
        /// <returns></returns>
        ICoreObjectList<IQueue> GetLatestQueues(ISession session, QueueUserOption option);

        /// <summary>
        /// Get the queue with the specified ID.
        /// </summary>
        /// <param name="session">The session to use for data access.</param>
        /// <param name="id">The queue ID of the queue to retrieve.</param>
        /// <returns></returns>
        IQueue GetQueue(ISession session, long id);

        /// <summary>
        /// Get a list of all the work queues assigned to a specific content item.
        /// </summary>
        /// <param name="dataSourceName">The name of the datasource.</param>
        /// <param name="item">The item for which to get the queues.</param>
        /// <returns></returns>
        ICoreObjectList<IQueue> GetQueuesForItem(string dataSourceName, IWorkItem item);

        /// <summary>
        /// Get a list of all the work queues assigned to a specific content item.
        /// </summary>
        /// <param name="dataSourceName">The name of the datasource.</param>
        /// <param name="item">The item for which to get the queues.</param>
        /// <param name="includeParentWorkItems">set to TRUE to simulate old behavior, FALSE for new shared task behavior</param>
        /// <returns></returns>
        ICoreObjectList<IQueue> GetQueuesForItem(string dataSourceName, IWorkItem item, bool includeParentWorkItems);

        /// <summary>
        /// Get the appropriate work queue for executing a task.
        /// </summary>
        /// <param name="session">The session to use for data access.</param>
        /// <param name="lifeCycleID">The lifecycle ID of the user session.</param>
        /// <param name="item">THe content item to use to select a queue.</param>
        /// <returns></returns>
        IQueue GetQueueForItem(ISession session, long lifeCycleID, IWorkItem item);

        /// <summary>
        /// Get the preference auto open queue.
        /// </summary>
        /// <returns>The preference queue is returned if it is set otherwise null is returned.</returns>
        IQueue GetAutoOpenQueue(ISession session);                   
    }
}
