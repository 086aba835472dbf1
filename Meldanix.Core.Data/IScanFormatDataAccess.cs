/*
 * Reads scan formats per workstation, globally, ad hoc per workstation, by ID or by name. It also
 * saves or removes formats, and removes RegUserXScanFormat links either by format ID or by
 * workstation and scan queue.
 */
namespace Meldanix.Core.Data {
    public interface IScanFormatDataAccess {

        ScanFormatList GetBatchScanFormats(long workStationID);

        ScanFormatList GetBatchScanFromDiskFormats(long workStationID);

        ScanFormatList GetGlobalScanFormats();

        ScanFormatList GetGlobalScanFromDiskFormats();

        ScanFormat GetAdhocScanFormat(long workStationID);

        ScanFormat GetScanFormatByID(long scanFormatID);

        /// <summary>
        /// Returns a list rather than one ScanFormat, so a name lookup can yield several formats.
        /// </summary>
        ScanFormatList GetScanFormatsByName(string scanFormatName);

        bool SaveScanFormat(ScanFormat scanFormat);

        bool RemoveScanFormat(ScanFormat scanFormat);

        bool RemoveRegUserXScanFormatByScanFormatID(long scanFormatID);

        bool RemoveRegUserXScanFormatByWorkstationIDAndScanQueueID(long workStationID, long scanQueueID);
    }
}
