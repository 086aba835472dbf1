using Meldanix.Data;

namespace Meldanix.Core.Batch
{
    /// <summary>
    /// Sub class for a collection of ScanImageProcesses
    /// </summary>
    public class ScanImageProcessList : Meldanix.Data.Legacy.DataObjectList<ScanImageProcess>
    {
    }
}
