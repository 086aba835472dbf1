/*
 * Returns a data source's scan queues through ScanQueue.GetScanQueues; the method is virtual.
 */
using Meldanix.Core.Batch;

namespace Meldanix.Core.DataAccessAdapter
{
	public class ScanQueuecache
	{
		public virtual ScanQueueList GetScanQueues(string datasourcename)
		{
			return ScanQueue.GetScanQueues(datasourcename);
		}
	}
}
