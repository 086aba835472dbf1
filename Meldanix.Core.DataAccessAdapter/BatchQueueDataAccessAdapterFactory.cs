using Meldanix.Core.Data;
using Meldanix.Core.Infrastructure;
using Meldanix.Core.Security;
using Meldanix.Data.Legacy;
using Meldanix.Data.Legacy.Extensions;
using FenteLor;
using Meldanix.Types;
using Meldanix.Workflow;
using innType = Meldanix.Types;

namespace Meldanix.Core.DataAccessAdapter
{
    /// <summary>
    /// Factory to return concrete instances of IBatchQueueDataAccess
    /// </summary>
    public class BatchQueueDataAccessAdapterFactory : IBatchQueueDataAccessFactory
    {
        /// <summary>
        /// Creates an IQueueDataAccess instance using the instance of session provided
        /// </summary>
        /// <param name="session">The session instance</param>
        /// <returns>An IBatchQueueDataAccess instance</returns>
        public IBatchQueueDataAccess Create(Session session)
        {
            // Each adapter gets its own new scan queue cache on this path.
            return Create(session, BatchQueueContext.Create(session.DataSourceName), new ScanQueuecache());
        }

        /// <summary>
        /// TDD entry point for creation of an IBatchQueueDataAccess instance
        /// </summary>
        /// <param name="session">The session to use for these operation</param>
        /// <param name="context">The tdd context</param>
        /// <param name="scanQueuecache">The scanqueuecache</param>
        /// <returns>An IBatchQueueDataAccess instance</returns>
        public IBatchQueueDataAccess Create(Session session, IBatchQueueContext context, ScanQueuecache scanQueuecache)
        {
            // Tests supply both the context and the cache.
            return new BatchQueueDataAccessAdapter(session, context, scanQueuecache);
        }

        /// <summary>
        /// Creates an IBatchQueueDataAccess instance using the provided data source name
        /// </summary>
        /// <param name="dataSourceName">Name of the data source</param>
        /// <returns>An IBatchQueueDataAccess instance</returns>
        public IBatchQueueDataAccess Create(string dataSourceName)
        {
            // Same as the session path but keyed by the data source name alone.
            return Create(dataSourceName, BatchQueueContext.Create(dataSourceName), new ScanQueuecache());
        }

        /// <summary>
        /// Creates an IBatchQueueDataAccess instance
        /// </summary>
        /// <param name="dataSourceName">Name of the data source</param>
        /// <param name="context">Database calling class</param>
        /// <param name="scanQueuecache">The scanqueuecache</param>
        /// <returns>An IBatchQueueDataAccess instance</returns>
        public IBatchQueueDataAccess Create(string dataSourceName, IBatchQueueContext context, ScanQueuecache scanQueuecache)
        {
            // The caller owns the supplied cache, so several adapters can share one.
            return new BatchQueueDataAccessAdapter(dataSourceName, context, scanQueuecache);
        }
    }
}
