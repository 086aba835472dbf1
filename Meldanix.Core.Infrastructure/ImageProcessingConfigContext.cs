using Meldanix.Core.Infrastructure;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using FenteLor;
using System.Collections.Generic;
using System.Linq;

namespace Meldanix.Core.Infrastructure
{
    /// <summary>
    /// Reads and inserts the image processing steps configured for a scan queue.
    /// </summary>
    public class ImageProcessingConfigContext : IImageProcessingConfigContext
    {
        #region Fields

        private DatabaseContext _context;
        /// <summary>
        /// Steps are ordered by sequence number, which is the order a queue's processors are
        /// returned in.
        /// </summary>
        private static readonly IQuery _getOrderedProcessConfigsByQueue = Select.From<scanqueueprocess>()
            .Where.Column(scanqueueprocess.Columns.QUEUENUM).Equals.Value
            .OrderAscendingBy.Column(scanqueueprocess.Columns.SEQNUM)
            .EndQuery;

        /// <summary>
        /// Counts rows per queue with a single aggregate rather than loading every step.
        /// </summary>
        private static readonly IQuery _getImageProcessQueueCountQuery = Select
           .Columns(scanqueueprocess.Columns.QUEUENUM.SQLCountOf())
           .From<scanqueueprocess>()
           .Where.Column(scanqueueprocess.Columns.QUEUENUM).Equals.Value
           .EndQuery;

        #endregion Fields

        #region Constructors

        internal ImageProcessingConfigContext(DatabaseContext context)
        {
            _context = context;
        }

        /// <summary>
        /// Creates an instance of the Image Processing Config Context class
        /// </summary>
        /// <param name="dataSourceName">The name of the database to associate with</param>
        /// <returns>An interface for the Image Processing Config Context class</returns>
        public static IImageProcessingConfigContext Create(
            string dataSourceName)
        {
            return Create(new DatabaseContext(dataSourceName));
        }

        /// <summary>
        /// Creates an instance of the Image Processing Config Context class
        /// </summary>
        /// <param name="context">The database context/connection to use</param>
        /// <returns>An interface for the Image Processing Config Context class</returns>
        public static IImageProcessingConfigContext Create(
            DatabaseContext context)
        {
            return new ImageProcessingConfigContext(context);
        }

        #endregion Constructors

        #region Public Members

        /// <summary>
        /// Returns a list of image processors configured for the passed in scan queue id in order of
        /// sequence number
        /// </summary>
        /// <param name="queueId">The scan queue id</param>
        /// <returns>The image processor configurations of the scan queue</returns>
        public IEnumerable<scanqueueprocess> GetOrderedImageProcessorConfigsByQueueId(long queueId)
        {
            return _context.Execute(_getOrderedProcessConfigsByQueue, queueId).Select(x => x.GetDataObject<scanqueueprocess>());
        }

        /// <summary>
        /// Gets the count of image processors configured for the queue
        /// </summary>
        public long GetImageProcessQueueCount(long queueID)
        {
            // An aggregate query yields one row even for a queue with no steps, so the count is
            // zero rather than missing; Value reads the nullable count directly.
            return _context.Execute(_getImageProcessQueueCountQuery, queueID).FirstOrDefault().GetSqlCount(scanqueueprocess.Columns.QUEUENUM).Value;
        }

        /// <summary>
        /// Inserts the imageProcessConfigList object to the database.
        /// </summary>
        /// <param name="scanQueueProcess">The imageProcessConfigList object to be Inserted to DB.</param>
        public bool InsertImageProcessConfigList(scanqueueprocess scanQueueProcess)
        {
            return _context.Insert(scanQueueProcess);
        }
        #endregion
    }
}
