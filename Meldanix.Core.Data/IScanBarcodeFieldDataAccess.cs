/*
 * Returns scan barcode fields; the filtered lookup takes its own data source name as well as the
 * process ID.
 */
using Meldanix.Core.Batch;

namespace Meldanix.Core.Data {
    public interface IScanBarcodeFieldDataAccess{
        ScanBarCodeFieldList GetScanBarcodeFields();
        ScanBarCodeFieldList GetScanBarcodeFieldsByScanBarCodeProcessID(string datasourceName, long scanBarcodeID);
    }
}
