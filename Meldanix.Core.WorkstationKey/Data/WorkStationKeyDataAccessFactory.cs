namespace Meldanix.Core.WorkstationKey.Data
{
    /// <summary>
    /// Provides a factory for producing the correct implementation of <see cref="IWorkStationKeyDataAccess"/> objects.
    /// </summary>
    internal class WorkStationKeyDataAccessFactory : IWorkStationKeyDataAccessFactory
    {
        /// <summary>
        /// Creates an implementation of <see cref="IWorkStationKeyDataAccess"/>.
        /// </summary>
        /// <param name="session">The session to use for data access.</param>
        /// <returns>An object that implements <see cref="IWorkStationKeyDataAccess"/>.</returns>
        public IWorkStationKeyDataAccess Create(Session session)
        {
            return new DataAccess(session);
        }

        /// <summary>
        /// Creates an implementation of <see cref="IWorkStationKeyDataAccess"/>.
        /// </summary>
        /// <param name="dataSourceName">The DataSourceName to use for data access.</param>
        /// <returns>An object that implements <see cref="IWorkStationKeyDataAccess"/>.</returns>
        public IWorkStationKeyDataAccess Create(string dataSourceName)
        {
            return new DataAccess(dataSourceName);
        }
    }
}
