using Meldanix.Common.Core;
using Meldanix.Common.Core.Scanning;

namespace Meldanix.Core.Batch.Routing
{
    /// <summary>
    /// The bar code processing settings of an import processing step; they are kept as a manual
    /// step keeps them.
    /// </summary>
    public class ImportStepBarCodeSettings : BarCodeStepSettings
    {
        public ImportStepBarCodeSettings(BatchDocumentStepSettings settings, IScanBarCodeProcess barcodeProcess, long scanQueueID)
            : base(settings, barcodeProcess, scanQueueID)
        {
        }
    }
}
