namespace Meldanix.WorkView.Services
{
    /// <summary>
    /// Seeds default system properties in the database.
    /// </summary>
    internal interface ISystemPropertyService
    {
        /// <summary>
        /// Creates the system property if not present in the database.
        /// </summary>
        /// <param name="dataSourceName">Name of the data source.</param>
        /// <param name="key">The key.</param>
        /// <param name="value">The value.</param>
        void CreateSystemPropertyIfNotPresentInTheDatabase(string dataSourceName, string key, string value);
    }
}
