using Meldanix.Core.Data;


namespace Meldanix.Core.Data
{
    /// <summary>
    /// Default factory for Topaz data access. Creates an instance
    /// of TopazSignatureDataAccess.
    /// </summary>
    internal class TopazSignatureDataAccessFactory : ITopazSignatureDataAccessFactory
    {
        /// <summary>
        /// Create an instance of the Topaz data access layer.
        /// </summary>
        /// <param name="session">Session.</param>
        /// <returns>Instance of the data access.</returns>
        public ITopazSignatureDataAccess Create(Session session)
        {
            // The resulting data access takes its data source from session.DataSourceName, so a
            // null session throws here.
            return new TopazSignatureDataAccess(session);
        }

        /// <summary>
        /// Used when no session exists; only the data source name is passed on.
        /// </summary>
        public ITopazSignatureDataAccess Create(string dataSourceName)
        {
            return new TopazSignatureDataAccess(dataSourceName);
        }

    }
}
