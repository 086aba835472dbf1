#region Meldanix directives

using Meldanix.Common;
using Meldanix.Common.Core;

using Meldanix.Encoding;

using Meldanix.Imaging;

using Meldanix.Core.Data;
using Meldanix.Core.Barcodes;
using Meldanix.Core.Documents;
using Meldanix.Core.Documents.Splitting;
using Meldanix.Core.R5Options;
using Meldanix.Core.Scanning;
using Meldanix.Core.Scanning.Batches;
using Meldanix.Core.Scanning.Document;


#endregion
namespace Meldanix.Core.Batch
{
    /// <summary>
    /// Data object list of committed batches.
    /// </summary>
    public class CommittedBatchScanList : Meldanix.Data.Legacy.DataObjectList<CommittedBatchScan>
    {
        public CommittedBatchScanList() { }
    }
}
