/*
 * Typed list of committed scan batches, built on the legacy data-object list.
 */
#region Meldanix directives

using Meldanix.Common;
using Meldanix.Common.Core;



using Meldanix.Core.Data;
using Meldanix.Core.Scanning;


#endregion
namespace Meldanix.Core.Batch
{
    public class CommittedBatchScanList : Meldanix.Data.Legacy.DataObjectList<CommittedBatchScan>
    {
        public CommittedBatchScanList() { }
    }
}
