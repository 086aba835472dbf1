using System.Collections.Generic;
using System.Linq;
using Meldanix.Core.Data;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using FenteLor;

namespace Meldanix.Core.Infrastructure
{
    /// <summary>
    /// Reads scan fields for barcode processes. Holds one DatabaseContext for its lifetime; every
    /// query runs through it.
    /// </summary>
    public class ScanBarcodeFieldContext : IScanBarcodeFieldContext
    {
        private DatabaseContext _context;

        /// <summary>
        /// Internal so callers go through Create; the context passed in is stored as given.
        /// </summary>
        internal ScanBarcodeFieldContext(DatabaseContext context)
        {
            _context = context;
        }

        /// <summary>
        /// Creates a new context within the context cache
        /// </summary>
        /// <param name="dataSourceName">Name of the data source that the context will execute queries on</param>
        /// <returns>Newly created context</returns>
        public static IScanBarcodeFieldContext Create(string dataSourceName)
        {
            return Create(new DatabaseContext(dataSourceName));
        }

        /// <summary>
        /// Creates a new context within the context cache
        /// </summary>
        /// <param name="context"> context to create with</param>
        /// <returns>Newly created context</returns>
        public static IScanBarcodeFieldContext Create(DatabaseContext context)
        {
            // Each call builds a new instance; nothing here reuses an earlier one.
            return new ScanBarcodeFieldContext(context);
        }

        /// <summary>
        /// Gets All scanfields from Configuration database
        /// </summary>
        /// <returns>All scanfields in the database</returns>
        public IEnumerable<scanfield> GetAllScanfields()
        {
            // The result is a deferred LINQ projection, so each scanfield object is built only as
            // the caller enumerates.
            return _context
                .Execute(_getScanBarCodeFields)                                             // execute query
                .Select(x => x.GetDataObject<scanfield>());                                 // get back objects
        }

        /// <summary>
        /// Gets Scanfields based on the scanBarcodeID passed in from the Configuration database
        /// </summary>
        /// <param name="scanBarcodeID">scanBarcodeID to get scanfields by</param>
        /// <returns>collection of all scanfields by a scanBarcodeID</returns>
        public IEnumerable<AggregateDataObject> GetScanBarcodeFieldsByScanBarCodeProcessID(long scanBarcodeID)
        {
            // The single Value in the query is filled by scanBarcodeID, so it is compared against
            // scanfield EXTERNALDATAFLAG, not a column named for the process. Rows come back
            // unconverted because they span two tables.
            return _context.Execute(_getScanBarCodeFieldsByScanBarcodeProcessID, scanBarcodeID);
        }

        #region Queries

        /// <summary>
        /// Query to get Selected Scanfields by _getScanBarCodeFieldsByScanBarcodeProcessID
        /// </summary>
        private static IQuery _getScanBarCodeFieldsByScanBarcodeProcessID =
         Select
            .From<scanfield>()
            .InnerJoin<scanxitmtyp>()    
            .On
            .Column(scanfield.Columns.EXTERNALDATAFLAG)
            .Equals
            .Column(scanxitmtyp.Columns.SCANFILENUM)
            .And
            .Column(scanfield.Columns.ITEMTYPENUM)
            .Equals
            .Column(scanxitmtyp.Columns.ITEMTYPENUM)
            .Where
            .Column(scanfield.Columns.EXTERNALDATAFLAG)
            .Equals
            .Value
         .EndQuery;

        /// <summary>
        /// Query to get All Selected Scanfields
        /// </summary>
        private static IQuery _getScanBarCodeFields =
         Select
            .From<scanfield>()
         .EndQuery;

        #endregion
    }
}
