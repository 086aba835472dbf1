using Meldanix.Common.Core.Scanning;
using Meldanix.Data;

namespace Meldanix.Core.Batch
{
    /// <summary>
    /// Sub class for a collection of IScanBarCodeFields
    /// </summary>
    public class ScanBarCodeFieldList : Meldanix.Data.Legacy.DataObjectList<ScanBarCodeField>
    {
    }
}
