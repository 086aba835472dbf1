using Meldanix.Workflow.MedicalRecords;

namespace Meldanix.Workflow.Providers {
    /// <summary>
    /// Provides MRM queues.
    /// </summary>
    public interface IMRMQueueProvider {
        /// <summary>
        /// Retrieves the MRM queue properties for a specified ID.
        /// </summary>
        /// <param name="dataSourceName">The name of the data source.</param>
        /// <param name="id">The ID of the MRM queue to retrieve.</param>
        /// <returns>The requested MRM queue.</returns>
        IMRMQueue GetMRMQueue(string dataSourceName, long id);

        /// <summary>
        /// Retrieves a list of all the MRM queues for the user.
        /// </summary>
        /// <param name="session">The session to use for data access.</param>
        /// <returns>List of queues.</returns>
        ICoreObjectList<IQueue> GetMRMQueues(ISession session);

        /// <summary>
        /// Retrieves a list of all the MRM queues for the user that have the specified
        /// queue type.
        /// </summary>
        /// <param name="session">The session to use for data access.</param>
        /// <param name="queueType">The queue type to restrict the list to.</param>
        /// <returns>List of queues.</returns>
        ICoreObjectList<IQueue> GetMRMQueues(ISession session, MRMQueueType queueType);

        /// <summary>
        /// Retrieves a list of all the MRM queues for the user that have the specified
        /// queue type and optionally restricts access based on user security or allows all
        /// queues that have the queue type specified.
        /// </summary>
        /// <param name="session">The session to use for data access.</param>
        /// <param name="queueType">The queue type to restrict the list to.</param>
        /// <param name="applySecurity">TRUE if security should be applied, FALSE if not.</param>
        /// <returns>List of queues.</returns>
        ICoreObjectList<IQueue> GetMRMQueues(ISession session, MRMQueueType queueType, bool applySecurity);

        /// <summary>
        /// Retrieves the queue properties for a specified ID.
        /// </summary>
        /// <param name="dataSourceName">The name of the data source.</param>
        /// <param name="queueID">The ID of the queue to retrieve</param>
        /// <returns>The requested queue.</returns>
        IQueue GetQueue(string dataSourceName, long queueID);
    }
}
