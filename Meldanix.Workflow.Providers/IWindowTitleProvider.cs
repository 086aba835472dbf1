namespace Meldanix.Workflow.Providers {
    /// <summary>
    /// Provides window titles.
    /// </summary>
    public interface IWindowTitleProvider {
        /// <summary>
        /// Retrieves all of the window titles.
        /// </summary>
        /// <param name="dataSourceName">The name of the data source.</param>
        /// <returns>All of the window titles.</returns>
        ICoreObjectList<IWindowTitle> GetWindowTitles(string dataSourceName);

        /// <summary>
        /// Retrieves list of lifecycle titles.
        /// </summary>
        /// <param name="dataSourceName">The name of the data source.</param>
        /// <returns>All of the lifecycle titles.</returns>
        ICoreObjectList<ILifeCycleXTitle> GetLifeCycleTitles(string dataSourceName);

        /// <summary>
        /// Retrieves list of queue titles.
        /// </summary>
        /// <param name="dataSourceName">The name of the data source.</param>
        /// <returns>All of the queue titles.</returns>
        ICoreObjectList<IQueueXTitle> GetQueueTitles(string dataSourceName);
    }
}
