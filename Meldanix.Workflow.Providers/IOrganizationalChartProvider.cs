namespace Meldanix.Workflow.Providers {
    /// <summary>
    /// Provides organizational charts.
    /// </summary>
    public interface IOrganizationalChartProvider {
        /// <summary>
        /// Retrieves the OrganizationalChart with the given id.
        /// </summary>
        /// <param name="dataSourceName">The name of the data source.</param>
        /// <param name="id">The id of the OrganizationalChart to retrieve</param>
        /// <returns>The requested OrganizationalChart.</returns>
        IOrganizationalChart GetOrganizationalChart(string dataSourceName, long id);

        /// <summary>
        /// Retrieves all of the OrganizationalCharts.
        /// </summary>
        /// <param name="dataSourceName">The name of the data source.</param>
        /// <returns>All of the OrganizationalCharts.</returns>
        ICoreObjectList<IOrganizationalChart> GetOrganizationalCharts(string dataSourceName);
    }
}
