namespace Meldanix.Workflow.Providers {
    /// <summary>
    /// Provides lifecycles.
    /// </summary>
    /// <seealso cref="ILifeCycle"/>
    public interface ILifeCycleProvider {
        /// <summary>
        /// Retrieves all of the LifeCycles.
        /// </summary>
        /// <param name="dataSourceName">The name of the data source.</param>
        /// <returns>All of the LifeCycles.</returns>
        ICoreObjectList<ILifeCycle> GetLifeCycles(string dataSourceName);

        /// <summary>
        /// Same as GetLifeCycles but bypasses the cache, so the result reflects current data.
        /// </summary>
        ICoreObjectList<ILifeCycle> GetLifeCyclesNoCache(string dataSourceName);

        /// <summary>
        /// Retrieves all of the LifeCycles.
        /// </summary>
        /// <param name="session">The session to use</param>
        /// <returns>All of the LifeCycles.</returns>
        ICoreObjectList<ILifeCycle> GetLifeCycles(ISession session);

        /// <summary>
        /// Session form of the uncached lookup.
        /// </summary>
        ICoreObjectList<ILifeCycle> GetLifeCyclesNoCache(ISession session);

        /// <summary>
        /// Retrieves the LifeCycle properties for a specified ID.
        /// </summary>
        /// <param name="dataSourceName">The name of the data source.</param>
        /// <param name="id">The ID of the LifeCycle to retrieve</param>
        /// <returns>The requested lifecycle.</returns>
        ILifeCycle GetLifeCycle(string dataSourceName, long id);

        /// <summary>
        /// Retrieves the LifeCycle properties for a specified ID.
        /// </summary>
        /// <param name="session">The session to use</param>
        /// <param name="id">The ID of the LifeCycle to retrieve</param>
        /// <returns>The requested lifecycle.</returns>
        ILifeCycle GetLifeCycle(ISession session, long id);
    }
}
