namespace Meldanix.Workflow.Providers {
    /// <summary>
    /// Provides APITask properties.
    /// </summary>
    public interface IApiTaskProvider {
        /// <summary>
        /// Retrieves all of the APITask properties.
        /// </summary>
        /// <param name="dataSourceName">The name of the data source.</param>
        /// <returns>All of the APITask properties.</returns>
        ICoreObjectList<IApiTask> GetApiTasks(string dataSourceName);

        /// <summary>
        /// Retrieves all of the APITask properties.
        /// </summary>
        /// <param name="session">The session.</param>
        /// <returns>All of the APITask properties.</returns>
        ICoreObjectList<IApiTask> GetApiTasks(ISession session);

        /// <summary>
        /// Retrieves the APITask properties for a specified ID.
        /// </summary>
        /// <param name="dataSourceName">The name of the data source.</param>
        /// <param name="id">The ID of the APITask to retrieve.</param>
        /// <returns>The requested APITask.</returns>
        IApiTask GetApiTask(string dataSourceName, long id);

        /// <summary>
        /// Retrieves the APITask properties for a specified ID.
        /// </summary>
        /// <param name="session">The session.</param>
        /// <param name="id">The ID of the APITask to retrieve.</param>
        /// <returns>The requested APITask.</returns>
        IApiTask GetApiTask(ISession session, long id);
    }
}
