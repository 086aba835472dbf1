using Meldanix.Data;
using FenteLor;
using System.Collections.Generic;
using System.Linq;

namespace Meldanix.Core.Infrastructure
{
    /// <summary>
    /// Database context for print job dependent operations.
    /// </summary>
    public class PrintJobContext : IPrintJobContext
    {
        /// <summary>
        /// Reads every render job with no queue filter.
        /// </summary>
        private static Meldanix.Data.StaticQuery.IQuery _getAllPrintJobs
            // SELECT *
            // FROM rrJob
            = Meldanix.Data.StaticQuery.Select.From<rrjob>()
          .EndQuery;

        /// <summary>
        /// The one value placeholder is bound to the queue number passed to GetPrintJobs.
        /// </summary>
        private static Meldanix.Data.StaticQuery.IQuery _getPrintJobsByQueueId
            // SELECT *
            // FROM rrJob
            // WHERE jobQueueNum = @p1
            = Meldanix.Data.StaticQuery.Select.From<rrjob>()
          .Where.Column(rrjob.Columns.JOBQUEUENUM).Equals.Value
          .EndQuery;

        private static Meldanix.Data.StaticQuery.IQuery _getAllRequestTable
            // SELECT *
            // FROM requestTable
            = Meldanix.Data.StaticQuery.Select.From<requesttable>()
          .EndQuery;


        /// <summary>
        /// Supplied by the caller and kept for the life of this object; it is never replaced.
        /// </summary>
        private DatabaseContext _context;

        internal PrintJobContext(DatabaseContext context)
        {
            _context = context;
        }

        /// <summary>
        /// Create a new PrintJobContext with the specified data source name
        /// </summary>
        /// <param name="dataSourceName">The data source name to use to connect to the database</param>
        /// <returns>The database context</returns>
        public static IPrintJobContext Create(string dataSourceName)
        {
            return Create(new DatabaseContext(dataSourceName));
        }

        /// <summary>
        /// Create a new PrintJobContext context using an existing database context.
        /// </summary>
        /// <param name="context">The existing database context.</param>
        /// <returns>The PrintJobContext.</returns>
        public static IPrintJobContext Create(DatabaseContext context)
        {
            return new PrintJobContext(context);
        }

        /// <summary>
        /// Gets all print jobs.
        /// </summary>
        /// <returns></returns>
        public IEnumerable<rrjob> GetPrintJobs()
        {
            // Mapping to rrjob is deferred until enumeration.
            return _context.Execute(_getAllPrintJobs).Select(x => x.GetDataObject<rrjob>());
        }

        /// <summary>
        /// Gets all print jobs for the given queue id.
        /// </summary>
        /// <returns></returns>
        public IEnumerable<rrjob> GetPrintJobs(long queueID)
        {
            // An unknown queue number gives an empty sequence, not null.
            return _context.Execute(_getPrintJobsByQueueId, queueID).Select(x => x.GetDataObject<rrjob>());
        }

        /// <summary>
        /// Gets all request table values.
        /// </summary>
        /// <returns></returns>
        public IEnumerable<requesttable> GetRequestTables()
        {
            return _context.Execute(_getAllRequestTable).Select(x => x.GetDataObject<requesttable>());
        }

        /// <summary>
        /// Generates the print job number.
        /// </summary>
        /// <returns></returns>
        public long GeneratePrintJobNumber()
        {
            // The number comes from the shared key generator for this data source, not from this
            // context's connection, so it is issued even if the later insert fails or is rolled
            // back.
            return KeyGenerator.GenerateLegacyKey(_context.DataSourceName, LegacyKeys.PRINT_JOB_NUMBER);
        }

        /// <summary>
        /// Inserts a RenderJob.
        /// </summary>
        /// <param name="dataObject">The renderjob data object.</param>
        public bool InsertRenderJob(rrjob dataObject)
        {
            // Returns the insert result from the database context; the job number should already
            // be set from GeneratePrintJobNumber.
            return _context.Insert(dataObject);
        }

        /// <summary>
        /// Inserts an RequestTable.
        /// </summary>
        /// <param name="dataObject">The requesttable data object.</param>
        public bool InsertRequestTable(requesttable dataObject)
        {
            return _context.Insert(dataObject);
        }

       
    }
}
