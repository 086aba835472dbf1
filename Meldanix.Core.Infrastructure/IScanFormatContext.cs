/*
 * Declares scanformat operations: per-workstation, global, ad hoc and by-name lookups, and
 * variants filtered by a scan-from-disk flag. It also declares a count, an insert, an update and a
 * removal, plus removal of reguserxscanfmt links by format or by workstation and queue.
 */
using Meldanix.Data.StaticQuery;
using FenteLor;
using System.Collections.Generic;

namespace Meldanix.Core.Infrastructure
{
    public interface IScanFormatContext
    {
        IEnumerable<scanformat> GetBatchScanFormatsList(long workstationID);

        IEnumerable<reguserxscanfmt> GetRegUserXScanFormats(long scanque);

        IEnumerable<AggregateDataObject> GetBatchScanFromDiskFormats(long workstationID, long IsScanFromDiskFormat);

        IEnumerable<scanformat> GetGlobalScanFormats();

        IEnumerable<AggregateDataObject> GetGlobalScanFromDiskFormats(long IsScanFromDiskFormat);

        long UpdateScanFormatListContents(scanformat sfl);

        scanformat GetAdhocScanFormat(long workStationID);

        scanformat GetScanFormatByID(long scanFormatID);

        IEnumerable<scanformat> GetScanFormatsByName(string scanFormatName);

        /// <summary>
        /// Takes a whole scanformat record rather than an ID, unlike the lookups above.
        /// </summary>
        long ScanFormatCount(scanformat scanFormat);

        bool InsertScanFormatContent(scanformat sfl);

        long RemoveScanFormat(long id);

        long RemoveRegUserXScanFormatByScanFormatID(long scanFormatID);

        long RemoveRegUserXScanFormatByWorkstationIDAndScanQueueID(long workStationID, long scanQueueID);
    }
}
