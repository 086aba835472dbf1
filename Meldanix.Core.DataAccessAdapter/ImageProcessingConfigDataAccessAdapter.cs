/*
 * Gives access to per-queue image processor configuration rows. The factory pairs a session with a
 * context, creating one for the session's data source when none is given. The adapter reads
 * ordered configs and a count by queue ID, and inserts configs. It converts between
 * ImageProcessingConfig and scanqueueprocess records using the session's data source name.
 */
using Meldanix.Core.Infrastructure;
using System.Collections.Generic;
using Meldanix.Core.ImageProcessing;
using Meldanix.Core.ImageProcessing.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.Legacy.Extensions;
using FenteLor;

namespace Meldanix.Core.DataAccessAdapter
{
    /// <summary>
    /// Factory class for IImageProcessingConfigDataAccess adapters.
    /// </summary>
    public class ImageProcessingConfigDataAccessAdapterFactory : IImageProcessingConfigDataAccessFactory
    {
        /// <see cref="IImageProcessingConfigDataAccessFactory.Create(Session)"/>
        public IImageProcessingConfigDataAccess Create(Session session)
        {
            return Create(session, ImageProcessingConfigContext.Create(session.DataSourceName));
        }

        /// <see cref="IImageProcessingConfigDataAccessFactory.Create(Session, IImageProcessingConfigContext)"/>
        public IImageProcessingConfigDataAccess Create(Session session, IImageProcessingConfigContext context)
        {
            return new ImageProcessingConfigDataAccessAdapter(session, context);
        }
    }

    /// <summary>
    /// Adapter class for IImageProcessingConfigDataAccess.
    /// </summary>
    internal class ImageProcessingConfigDataAccessAdapter : IImageProcessingConfigDataAccess
    {
        /// <summary>
        /// Copied from the session at construction and passed with _session to every ConvertTo
        /// call.
        /// </summary>
        private string _dataSourceName;
        private Session _session;
        private IImageProcessingConfigContext _context;

        /// <summary>
        /// Internal constructor for use only by the factory, ImageProcessingConfigDataAccessFactory.
        /// </summary>
        /// <param name="session">The session associated with this IImageProcessingConfigDataAccess adapter.</param>
        /// <param name="context">The context for this IImageProcessingConfigDataAccess adapter.</param>
        internal ImageProcessingConfigDataAccessAdapter(Session session, IImageProcessingConfigContext context)
        {
            _dataSourceName = session.DataSourceName;
            _session = session;
            _context = context;
        }

        public DataObjectList<ImageProcessingConfig> GetOrderedImageProcessorConfigsByQueue(long queueId)
        {
            // The order comes from the context query; conversion turns the records into a list of
            // ImageProcessingConfig.
            return _context.GetOrderedImageProcessorConfigsByQueueId(queueId)
                .ConvertTo<scanqueueprocess, DataObjectList<ImageProcessingConfig>>(_dataSourceName, _session);
        }

        public long GetImageProcessQueueCount(long queueID)
        {
            // Returns the context's count unchanged.
            return _context.GetImageProcessQueueCount(queueID);
        }

        public void InsertImageProcessConfigList(IList<ImageProcessingConfig> configs)
        {
            // Each config is converted and inserted by its own context call, in list order. No
            // transaction is opened here, so if a call throws, the loop stops with earlier items
            // already handed to the context and later ones skipped. An empty list does nothing.
            foreach (var config in configs)
            {
                scanqueueprocess addConfig = config.As<ImageProcessingConfig, scanqueueprocess>();
                _context.InsertImageProcessConfigList(addConfig);
            }
        }
    }
}
