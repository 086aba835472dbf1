namespace Meldanix.Workflow.Providers {
    /// <summary>
    /// Provides docPop URLs.
    /// </summary>
    public interface IDocPopUrlProvider {
        /// <summary>
        /// Retrieves all of the docPop URLs.
        /// </summary>
        /// <param name="dataSourceName">The name of the data source.</param>
        /// <returns>All of the docPop URLs.</returns>
        ICoreObjectList<IDocPopUrl> GetDocPopUrls(string dataSourceName);
    }
}
