namespace Meldanix.Workflow.Providers {
    /// <summary>
    /// Provides repository properties.
    /// </summary>
    public interface IRepositoryPropertyProvider {
        /// <summary>
        /// Retrieves all of the repository properties.
        /// </summary>
        /// <param name="dataSourceName">The name of the data source.</param>
        /// <returns>All of the repository properties.</returns>
        ICoreObjectList<IRepositoryProperty> GetAllRepositoryProperties(string dataSourceName);
        /// <summary>
        /// Gets a repository property by ID.
        /// </summary>
        /// <param name="dataSourceName">The name of the data source.</param>
        /// <param name="repPropID">The ID of the repository property.</param>
        /// <returns>The requested repository property.</returns>
        IRepositoryProperty GetRepositoryProperty(string dataSourceName, long repPropID);
    }
}
