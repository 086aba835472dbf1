using Meldanix;
using Meldanix.Data.Legacy;
using Meldanix.Common;

namespace Meldanix.Core.Batch
{
    /// <summary>
    /// Represents the list of <see cref="ScanQueueXUserWorkstation">ScanQueueX User Workstation records</see>.
    /// </summary>
    public class ScanQueueXUserWorkstationList : Meldanix.Data.Legacy.DataObjectList<Meldanix.Core.Batch.ScanQueueXUserWorkstation>
	{
	}
}
