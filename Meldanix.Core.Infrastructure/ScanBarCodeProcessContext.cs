using System.Collections.Generic;
using System.Linq;
using Meldanix.Core.Data;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using FenteLor;

namespace Meldanix.Core.Infrastructure
{
    /// <summary>
    /// Reads barcode scan processes, stored as scanfiledesc rows.
    /// </summary>
    public class ScanBarCodeProcessContext : IScanBarCodeProcessContext
    {
        private DatabaseContext _context;

        /// <summary>
        /// Internal so callers go through Create; the context passed in is stored as given.
        /// </summary>
        internal ScanBarCodeProcessContext(DatabaseContext context)
        {
            _context = context;
        }

        /// <summary>
        /// Creates a new context within the context cache
        /// </summary>
        /// <param name="dataSourceName">Name of the data source that the context will execute queries on</param>
        /// <returns>Newly created context</returns>
        public static IScanBarCodeProcessContext Create(string dataSourceName)
        {
            return Create(new DatabaseContext(dataSourceName));
        }

        /// <summary>
        /// Creates a new context within the context cache
        /// </summary>
        /// <param name="context"> context to create with</param>
        /// <returns>Newly created context</returns>
        public static IScanBarCodeProcessContext Create(DatabaseContext context)
        {
            return new ScanBarCodeProcessContext(context);
        }

        /// <summary>
        /// Gets All BarCode Processes from Configuration database
        /// </summary>
        /// <returns>All BarCode Processes in the database</returns>
        public IEnumerable<scanfiledesc> GetScanBarCodeProcesses()
        {
            // The projection is deferred; scanfiledesc objects are built as the caller enumerates.
            return _context
                .Execute(_getScanBarCodeProcesses)                                             // execute query
                .Select(x => x.GetDataObject<scanfiledesc>());                                 // get back objects
        }

        /// <summary>
        /// Gets the specific Scan BarCode Process from configuration database based on the input scanBarCodeID
        /// </summary>
        /// <param name="scanBarCodeID">scanBarCodeID to get the scanfiledesc based on</param>
        /// <returns>specific Scan BarCode Process from configuration database based on the input scanBarCodeID (which is scanfiledesc object)</returns> 
        public scanfiledesc GetScanBarCodeProcess(long scanBarCodeID)
        {
            // SCANFILENUM is matched to scanBarCodeID; FirstOrDefault returns null when no row
            // matches and keeps only the first when several do.
            return _context
                .Execute(_getScanBarCodeProcess, scanBarCodeID)                                             // execute query
                .Select(x => x.GetDataObject<scanfiledesc>())                                               // get back objects
                .FirstOrDefault();
        }


        #region Queries

        /// <summary>
        /// Query to get All Selected BarCodeProcesses
        /// </summary>
        private static IQuery _getScanBarCodeProcesses =
         Select
            .From<scanfiledesc>()
         .EndQuery;

        /// <summary>
        /// Query to get a specific Selected BarCodeProcesses by scanBarCodeID
        /// </summary>
        private static IQuery _getScanBarCodeProcess =
         Select
            .From<scanfiledesc>()
            .Where
            .Column(scanfiledesc.Columns.SCANFILENUM)
            .Equals
            .Value
         .EndQuery;

        #endregion
    }
}
