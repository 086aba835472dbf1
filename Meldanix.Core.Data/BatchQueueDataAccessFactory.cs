/*
 * Builds BatchQueueDataAccess objects; BatchQueueDataAccessRegistry.GetService returns a new
 * instance of this factory when no other factory was initialized.
 */
namespace Meldanix.Core.Data
{
    internal class BatchQueueDataAccessFactory : IBatchQueueDataAccessFactory
    {
        /// <summary>
        /// Reads the session's data source name, so a null session fails when the data access is
        /// constructed.
        /// </summary>
        public IBatchQueueDataAccess Create(Session session)
        {
            return new BatchQueueDataAccess(session);
        }

        public IBatchQueueDataAccess Create(string dataSourceName)
        {
            return new BatchQueueDataAccess(dataSourceName);
        }
    }
}
