using Meldanix.Core.Data;
using Meldanix.Data;
using FenteLor;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Data.StaticQuery;

namespace Meldanix.Core.Infrastructure
{
    /// <summary>
    /// Reads and changes scan formats and their reguserxscanfmt workstation links.
    /// </summary>
    public class ScanFormatContext : IScanFormatContext
    {
        private DatabaseContext _context;
        /// <summary>
        /// Register number 0 is used here to pick global formats, those tied to no workstation, and
        /// is also passed as the second value of the ad hoc query.
        /// </summary>
        private const int REGISTERNUM = 0;

        internal ScanFormatContext(DatabaseContext context)
        {
            _context = context;
        }
        /// <summary>
        /// Creates a new context within the context cache
        /// </summary>
        /// <param name="dataSourceName">Name of the data source that the context will execute queries on</param>
        /// <returns>Newly created context</returns>
        public static IScanFormatContext Create(string dataSourceName)
        {
            return Create(new DatabaseContext(dataSourceName));
        }

        /// <summary>
        /// Creates a new context within the context cache
        /// </summary>
        /// <param name="context"> context to create with</param>
        /// <returns>Newly created context</returns>
        public static IScanFormatContext Create(DatabaseContext context)
        {
            return new ScanFormatContext(context);
        }
        /// <summary>
        /// Returns batch Scan Formats
        /// </summary>
        public IEnumerable<scanformat> GetBatchScanFormatsList(long workstationID)
        {
            // The same query serves global formats when the register value passed is REGISTERNUM.
            return _context.Execute(_getBatchScanFormats, workstationID)
                .Select(x => x.GetDataObject<scanformat>());
        }

        /// <summary>
        /// Returns a list of <see cref="reguserxscanfmt"/> matching the given scanque
        /// </summary>
        public IEnumerable<reguserxscanfmt> GetRegUserXScanFormats(long scanque)
        {
            // The query selects only the distinct SCANFORMATNUM column, so other fields on the
            // returned objects are not filled. Rows with a null SCANQUEUENUM count for every
            // queue.
            return _context.Execute(_getRegUserXScanFormatsQuery, scanque)
                .Select(x => x.GetDataObject<reguserxscanfmt>());
        }
        /// <summary>
        /// Returns a list of <see cref="scanformat"/> matching the given registerID
        /// </summary>
        public IEnumerable<AggregateDataObject> GetBatchScanFromDiskFormats(long workstationID, long IsScanFromDiskFormat)
        {
            // Values bind in order: workstationID to REGISTERNUM, then IsScanFromDiskFormat to
            // SFOPTIONS. The match on SFOPTIONS is an exact equality, not a flag test.
            return _context.Execute(_getScanFromDiskFormatsQuery, workstationID, IsScanFromDiskFormat);
        }
        /// <summary>
        /// Returns a list of <see cref="scanformat"/> with no matching registerID
        /// </summary>
        public IEnumerable<scanformat> GetGlobalScanFormats()
        {
            // Reuses the batch query with register 0, so a change to that query changes both
            // lists.
            return _context.Execute(_getBatchScanFormats, REGISTERNUM).Select(x => x.GetDataObject<scanformat>());
        }

        /// <summary>
        /// Returns a list of <see cref="scanformat"/> with no matching registerID
        /// </summary>
        public IEnumerable<AggregateDataObject> GetGlobalScanFromDiskFormats(long IsScanFromDiskFormat)
        {
            // The register 0 is fixed inside the query, so only the SFOPTIONS value is passed.
            return _context.Execute(_getGlobalScanFromDiskFormatsQuery, IsScanFromDiskFormat);
        }
        /// <summary>
        /// Updates the formats
        /// </summary>
        public long UpdateScanFormatListContents(scanformat sfl)
        {
            // The long returned comes straight from DatabaseContext.Update.
            return _context.Update(sfl);
        }
        /// <summary>
        /// Returns the given format
        /// </summary>
        public scanformat GetAdhocScanFormat(long workStationID)
        {
            // Values bind in order: workStationID to REGISTERNUM and REGISTERNUM (0) to
            // SCANQUEUENUM on the link table. FirstOrDefault returns null when there is no link
            // and keeps only the first when several exist.
            return _context.Execute(_getAdhocScanFormatQuery, workStationID, REGISTERNUM)
                .Select(x => x.GetDataObject<scanformat>())
                .FirstOrDefault();
        }

        /// <summary>
        /// Returns the scanformat with the given ID
        /// </summary>
        /// <param name="scanFormatID">ID of the <see cref="scanformat"/> to find</param>
        /// <returns>null if not found, otherwise the <see cref="scanformat"/></returns>
        public scanformat GetScanFormatByID(long scanFormatID)
        {
            // FirstOrDefault gives null when the ID is not found.
            return _context.Execute(_getScanFormatByIDQuery, scanFormatID)
                .Select(x => x.GetDataObject<scanformat>())
                .FirstOrDefault();
        }

		/// <summary>
		/// Attempts to get scanformats from the Configuration database by name
		/// </summary>
		/// <param name="scanFormatName">The name of the <see cref="scanformat"/> to find</param>
		/// <returns>All <see cref="scanformat"/> objects with the given name</returns>
		public IEnumerable<scanformat> GetScanFormatsByName(string scanFormatName)
        {
            // Matches the name exactly, so several formats may share a name and all are returned.
            return _context
                .Execute(_getScanFormatsByNameQuery, scanFormatName)                        // execute query
                .Select(x => x.GetDataObject<scanformat>());                                // get back objects
        }

        /// <summary>
        /// Gets a count of the amount of scanformats for the given scanFormat
        /// </summary>
        /// <param name="scanFormat">The <see cref="scanformat"/> to count in the database</param>
        /// <returns>Count of <see cref="scanformat"/></returns>
        public long ScanFormatCount(scanformat scanFormat)
        {
            // A COUNT query returns one row even when nothing matches, so FirstOrDefault is not
            // expected to be null here. With FORMATNUM as the filter the result is 0 or 1 on a
            // unique key.
            return _context.Execute(
                _scanFormatCount,
                scanFormat.formatnum)
                .FirstOrDefault()                                                               // there should only ever be one row
                .GetSqlCount(scanformat.Columns.FORMATNUM)
                .Value;                                                               // get the value
        }

        /// <summary>
        /// Inserts the object scanFormat in the database
        /// </summary>
        /// <param name="sfl">The <see cref="scanformat"/> to insert into the database</param>
        /// <returns>True if object was inserted, false if not</returns>
        public bool InsertScanFormatContent(scanformat sfl)
        {
            return _context.Insert(sfl);
        }

        /// <summary>
        /// Deletes the scanformat with the given ID
        /// </summary>
        /// <param name="id">ID of the <see cref="scanformat"/> to delete</param>
        public long RemoveScanFormat(long id)
        {
            // Deletes only the scanformat row; links in reguserxscanfmt are removed separately
            // through RemoveRegUserXScanFormatByScanFormatID.
            return _context.Execute(
                _removeScanFormat,
                id);
        }

        /// <summary>
        /// Deletes the RegUserXScanFormat given
        /// </summary>
        /// <param name="scanFormatID">ID of the scanformat whose links are deleted</param>
        public long RemoveRegUserXScanFormatByScanFormatID(long scanFormatID)
        {
            return _context.Execute(
                _removeRegUserXScanFormatByScanFormatID,
                scanFormatID);
        }

        /// <summary>
        /// Deletes the RegUserXScanFormat given in a workstation
        /// </summary>
        /// <param name="workStationID">ID of the workstation</param>
        /// <param name="scanQueueID">ID of the scan queue</param>
        public long RemoveRegUserXScanFormatByWorkstationIDAndScanQueueID(long workStationID, long scanQueueID)
        {
            // Values bind in order: workStationID to REGISTERNUM, then scanQueueID to
            // SCANQUEUENUM.
            return _context.Execute(
                _removeRegUserXScanFormatByWorkstationIDAndScanQueueID,
                workStationID,
                scanQueueID);
        }


        #region Queries 

        /// <summary>
        /// Get All Selected For _getBatchScanFormats
        /// </summary>
        private static IQuery _getBatchScanFormats =
           Select
              .From<scanformat>()
              .Where
              .Column(scanformat.Columns.REGISTERNUM)
              .Equals
              .Value
           .EndQuery;

        /// <summary>
        /// Get All Selected For _getRegUserXScanFormatsQuery
        /// </summary>
        private static IQuery _getRegUserXScanFormatsQuery =
            Select
                .Distinct
                .Columns(reguserxscanfmt.Columns.SCANFORMATNUM)
                .From<reguserxscanfmt>()
                .Where
                .Column(reguserxscanfmt.Columns.SCANQUEUENUM)
                .Equals
                .Value
                .Or
                .Column(reguserxscanfmt.Columns.SCANQUEUENUM)
                .Is
                .Null
            .EndQuery;

        /// <summary>
        /// Get All Selected For _getScanFromDiskFormatsQuery
        /// </summary>
        private static IQuery _getScanFromDiskFormatsQuery =
           Select
              .From<scanformat>()
              .Where
              .Column(scanformat.Columns.REGISTERNUM)
              .Equals
              .Value
              .And
              .Column(scanformat.Columns.SFOPTIONS)
              .Equals
              .Value
           .EndQuery;

        /// <summary>
        /// Get All Selected For _getGlobalScanFromDiskFormatsQuery
        /// </summary>
        private static IQuery _getGlobalScanFromDiskFormatsQuery =
           Select
              .From<scanformat>()
              .Where
              .Column(scanformat.Columns.REGISTERNUM)
              .Equals
              .ConstantValue(REGISTERNUM)
              .And
              .Column(scanformat.Columns.SFOPTIONS)
              .Equals
              .Value
           .EndQuery;


        /// <summary>
        /// Get All Selected For _getAdhocScanFormatQuery
        /// </summary>
        private static IQuery _getAdhocScanFormatQuery =
            Select
                .From<scanformat>()
                .InnerJoin<reguserxscanfmt>()
                .On
                .Column(scanformat.Columns.FORMATNUM)
                .Equals
                .Column(reguserxscanfmt.Columns.SCANFORMATNUM)
                .Where
                .Column(reguserxscanfmt.Columns.REGISTERNUM)
                .Equals
                .Value
                .And
                .Column(reguserxscanfmt.Columns.SCANQUEUENUM)
                .Equals
                .Value
            .EndQuery;

        /// <summary>
        /// Get All Selected For _getScanFormatByIDQuery
        /// </summary>
        private static IQuery _getScanFormatByIDQuery =
            Select
                .From<scanformat>()
                .Where
                .Column(scanformat.Columns.FORMATNUM)
                .Equals
                .Value
            .EndQuery;

        /// <summary>
        /// Query to get scanformat by name
        /// </summary>
        private static IQuery _getScanFormatsByNameQuery =
            Select
                .From<scanformat>()
                .Where
                .Column(scanformat.Columns.FORMATNAME)
                .Equals
                .Value
            .EndQuery;

        /// <summary>
        /// Query to count scanformats
        /// </summary>
        private static IQuery _scanFormatCount =
            Select
                .Columns(((DatabaseColumn)scanformat.Columns.FORMATNUM).SQLCountOf())
                .From<scanformat>()
                .Where
                .Column(scanformat.Columns.FORMATNUM)
                .Equals
                .Value
            .EndQuery;

        /// <summary>
        /// Deletes the scanFormatList given
        /// </summary>
        private static IModifierQuery _removeScanFormat =
           Delete<scanformat>.Where
            .Column(scanformat.Columns.FORMATNUM)
            .Equals
            .Value
            .EndQuery;

        /// <summary>
        /// Deletes the reguserxscanformats given
        /// </summary>
        private static IModifierQuery _removeRegUserXScanFormatByScanFormatID =
            Delete<reguserxscanfmt>.Where
            .Column(reguserxscanfmt.Columns.SCANFORMATNUM)
            .Equals
            .Value
            .EndQuery;

        /// <summary>
        /// Deletes the reguserxscanformats given
        /// </summary>
        private static IModifierQuery _removeRegUserXScanFormatByWorkstationIDAndScanQueueID =
            Delete<reguserxscanfmt>.Where
            .Column(reguserxscanfmt.Columns.REGISTERNUM)
            .Equals
            .Value
            .And
            .Column(reguserxscanfmt.Columns.SCANQUEUENUM)
            .Equals
            .Value
            .EndQuery;

        #endregion
    }
}
