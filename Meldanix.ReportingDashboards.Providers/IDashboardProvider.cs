namespace Meldanix.ReportingDashboards.Providers
{
    /// <summary>
    /// Defines a service that retrieves an IItem as type DASHBOARD
    /// </summary>
    public interface IDashboardProvider
    {
        /// <summary>
        /// Retrieve an IItem from the ID.  
        /// IMPORTANT: This method does not guarantee the caller has access to the item.
        /// </summary>
        /// <param name="dataSourceName">The identifier of the data source</param>
        /// <param name="id">The item ID to retrieve</param>
        /// <returns>The item</returns>
        IItem FromIDInsecure(string dataSourceName, long id);

        /// <summary>
        /// Retrieve an IItem from the ID.  
        /// IMPORTANT: This method guarantee the caller has access to the item.
        /// </summary>
        /// <param name="session">The user's session</param>
        /// <param name="id">The item ID to retrieve</param>
        /// <returns>The item</returns>
        IItem FromID(ISession session, long id);
    }
}
