using Meldanix.Core.Batch;
using Meldanix.Core.Batch.Routing;
using Meldanix.Core.Data;
using Meldanix.Data;
using Meldanix.Core.Infrastructure;
using Meldanix.Core.Scanning.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.Legacy.Extensions;
using Meldanix.Logging;
using FenteLor;

namespace Meldanix.Core.DataAccessAdapter
{
    /// <summary>
    /// Factory that creates a <see cref="StatusStepDataAccessAdapter"/>. 
    /// This factory implements IStatusStepDataAccessFactory, providing the ability
    /// to overload the creation based on which datasource to create data access with.
    /// </summary>
    public class StatusStepDataAccessAdapterFactory : IStatusStepDataAccessFactory
    {
        /// <summary>
        /// Initializes a new <see cref="StatusStepDataAccessAdapter"/> object
        /// using the specified Session, using a default instance of
        /// StatusStepContext.
        /// </summary>
        /// <param name="session">Session to use for query retrieval.</param>
        /// <returns>Initialized StatusStepDataAccessAdapter object.</returns>
        public IStatusStepDataAccess Create(Session session)
        {
            // Default wiring: context, blob cache, serializer wrappers and scan queue are all
            // built for the session's data source.
            return Create(session,
                StatusStepContext.Create(session.DataSourceName),
                BlobDataAccessFactory.Instance.Create<statusstepblob>(session.DataSourceName),
                new BatchDataUtilitiesWrapper(), new DataContractSerializerWrapper(), new XmlSerializerWrapper(),
                ScanQueueDataAccessRegistry.Instance.GetService().Create(session.DataSourceName));
        }

        /// <summary>
        /// Initializes a new <see cref="StatusStepDataAccessAdapter"/> object
        /// using the specified Session and Status Step Context.
        /// </summary>
        /// <param name="session">Session to use for query retrieval.</param>
        /// <returns>Initialized <see cref="StatusStepDataAccessAdapter"/> object.</returns>
        public IStatusStepDataAccess Create(Session session, IStatusStepContext context, IBlobDataAccess<statusstepblob> blobCache,
            BatchDataUtilitiesWrapper batchUtil, DataContractSerializerWrapper dataConSerializer, XmlSerializerWrapper xmlSerializer, IScanQueueDataAccess scanQueue)
        {
            // All dependencies are passed in, so callers or tests can supply their own context,
            // cache or serializers.
            return new StatusStepDataAccessAdapter(session, context, blobCache, batchUtil, dataConSerializer, xmlSerializer, scanQueue);
        }

        /// <summary>
        /// Initializes a new <see cref="StatusStepDataAccessAdapter"/> object
        /// using the data source directly, using a default instance of StatusStepContext.
        /// </summary>
        /// <param name="dataSourceName">Name of the data source.</param>
        /// <returns>Initialized <see cref="StatusStepDataAccessAdapter"/> object.</returns>
        public IStatusStepDataAccess Create(string dataSourceName)
        {
            // Same default wiring as the session overload, but driven only by the data source
            // name, so no session is needed.
            return Create(dataSourceName,
                StatusStepContext.Create(dataSourceName),
                BlobDataAccessFactory.Instance.Create<statusstepblob>(dataSourceName),
                new BatchDataUtilitiesWrapper(), new DataContractSerializerWrapper(), new XmlSerializerWrapper(),
                ScanQueueDataAccessRegistry.Instance.GetService().Create(dataSourceName));
        }

        /// <summary>
        /// Initializes a new StatusStepDataAccess object using the specified
        /// data source and StatusStepContext.
        /// </summary>
        /// <param name="dataSourceName">Name of the data source.</param>
        /// <param name="context">The context to use for data access.</param>
        /// <returns>Initialized StatusStepDataAccessAdapter object.</returns>
        public IStatusStepDataAccess Create(string dataSourceName, IStatusStepContext context, IBlobDataAccess<statusstepblob> blobCache,
            BatchDataUtilitiesWrapper batchUtil, DataContractSerializerWrapper dataConSerializer, XmlSerializerWrapper xmlSerializer, IScanQueueDataAccess scanQueue)
        {
            // Builds the adapter from the data source name without a session.
            return new StatusStepDataAccessAdapter(dataSourceName, context, blobCache, batchUtil, dataConSerializer, xmlSerializer, scanQueue);
        }
    }
}
