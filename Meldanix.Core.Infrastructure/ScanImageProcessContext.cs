using System.Collections.Generic;
using System.Linq;
using Meldanix.Core.Data;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using FenteLor;

namespace Meldanix.Core.Infrastructure
{
    /// <summary>
    /// Reads image-processing steps and their links to scan queues.
    /// </summary>
    public class ScanImageProcessContext : IScanImageProcessContext
    {
        private DatabaseContext _context;
        /// <summary>
        /// Bound as the lower limit, so only links with IMAGEPROCNUM above 0 are returned. It is
        /// static and not readonly, so changing it affects every instance.
        /// </summary>
        private static long FILTER_VALUE = 0;

        internal ScanImageProcessContext(DatabaseContext context)
        {
            _context = context;
        }

        /// <summary>
        /// Creates a new context within the context cache
        /// </summary>
        /// <param name="dataSourceName">Name of the data source that the context will execute queries on</param>
        /// <returns>Newly created context</returns>
        public static IScanImageProcessContext Create(string dataSourceName)
        {
            return Create(new DatabaseContext(dataSourceName));
        }

        /// <summary>
        /// Creates a new context within the context cache
        /// </summary>
        /// <param name="context"> context to create with</param>
        /// <returns>Newly created context</returns>
        public static IScanImageProcessContext Create(DatabaseContext context)
        {
            return new ScanImageProcessContext(context);
        }

        /// <summary>
        /// Returns all scan image processes
        /// </summary>
        /// <returns>all ScanImageProcess Queries</returns>
        public IEnumerable<scanimageprocxscanqueue> GetScanImageProcessXScanQueuesQuery()
        {
            // FILTER_VALUE fills the single GreaterThan value, which is a strict comparison, so a
            // link with IMAGEPROCNUM equal to 0 is left out.
            return _context
                .Execute(_getScanImageProcessXScanQueuesQuery, FILTER_VALUE)                   // execute query
                .Select(x => x.GetDataObject<scanimageprocxscanqueue>());                      // get back objects
        }

        /// <summary>
        /// Returns all scan image processes
        /// </summary>
        /// <returns>all ScanImageProcess Queries</returns>
        public IEnumerable<scanimageproc> GetScanImageProcessQuery()
        {
            // Returns every scanimageproc row with no filter.
            return _context
                .Execute(_getScanImageProcessQuery)                    // execute query
                .Select(x => x.GetDataObject<scanimageproc>());        // get back objects
        }

        #region Queries

        /// <summary>
        /// Query to return Selected ScanImageProcess 
        /// </summary>
        private static IQuery _getScanImageProcessQuery =
            Select
                .From<scanimageproc>()
            .EndQuery;

        /// <summary>
        /// Query to return Selected ScanImageProcess 
        /// </summary>
        private static IQuery _getScanImageProcessXScanQueuesQuery =
            Select
                .From<scanimageprocxscanqueue>()
                .Where
                .Column(scanimageprocxscanqueue.Columns.IMAGEPROCNUM)
                .GreaterThan
                .Value
            .EndQuery;

        #endregion
    }
}
