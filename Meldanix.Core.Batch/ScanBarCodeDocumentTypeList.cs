using Meldanix.Common.Core.Scanning;

namespace Meldanix.Core.Batch
{
    /// <summary>
    /// Sub class for a collection of IScanBarCodeDocType
    /// </summary>
    public class ScanBarCodeDocumentTypeList : Meldanix.Data.Legacy.DataObjectList<ScanBarCodeDocumentType>
    {
    }
}
