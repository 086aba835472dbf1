/*
 * Returns the list of scan bar code processes, or one process by its ID.
 */
using Meldanix.Core.Batch;

namespace Meldanix.Core.Data {
    public interface IScanBarCodeProcessDataAccess {
        ScanBarcodeProcessList GetScanBarCodeProcesses();

        ScanBarCodeProcess GetScanBarCodeProcess(long scanBarCodeID);
    }
}
