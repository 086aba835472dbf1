namespace Meldanix.Core.XMLUserConfig.Data
{
    /// <summary>
    /// Provides a factory for producing the correct implementation of <see cref="DataAccess"/> objects.
    /// </summary>
    internal class DataAccessFactory : IXMLUserConfigDataAccessFactory
    {
        /// <summary>
        /// Creates an implementation of <see cref="IXMLUserConfigDataAccess"/>.
        /// </summary>
        /// <param name="session">The session to use for data access.</param>
        /// <returns>An object that implements <see cref="IXMLUserConfigDataAccess"/>.</returns>
        public IXMLUserConfigDataAccess Create(Session session)
        {
            return new DataAccess(session);
        }

        /// <summary>
        /// Creates an implementation of <see cref="IXMLUserConfigDataAccess"/>.
        /// </summary>
        /// <param name="dataSourceName">The DataSourceName to use for data access.</param>
        /// <returns>An object that implements <see cref="IXMLUserConfigDataAccess"/>.</returns>
        public IXMLUserConfigDataAccess Create(string dataSourceName)
        {
            return new DataAccess(dataSourceName);
        }
    }
}
