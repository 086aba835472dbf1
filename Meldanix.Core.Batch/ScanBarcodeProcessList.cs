using Meldanix.Common.Core.Scanning;
using Meldanix.Data;

namespace Meldanix.Core.Batch
{
    /// <summary>
    /// Sub class for a collection of IScanBarCodeProcesses
    /// </summary>
    public class ScanBarcodeProcessList : Meldanix.Data.Legacy.DataObjectList<ScanBarCodeProcess>
    {
    }
}
